using Guillotine.Models.SelectableModels;
using Guillotine.Properties;
using Guillotine.ViewModels;
using Syncfusion.Licensing;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TradeLaunchPage : ContentPage
    {
        public TradeLaunchPage()
        {
            InitializeComponent();
        }
    }
}
