using Guillotine.ViewModels;
using Syncfusion.Licensing;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class TradeLaunchPage : ContentPage
    {
        public TradeLaunchPage()
        {
            InitializeComponent();
        }
    }
}
