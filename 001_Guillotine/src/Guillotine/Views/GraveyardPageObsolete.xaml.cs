using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GuillotineShared.Models;
using GuillotineShared;
using Syncfusion.SfListView.XForms;
using System.Security.Cryptography;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GraveyardPage : ContentPage
    {
        public GraveyardPage ()
        {
            InitializeComponent();
        }
    }
}
