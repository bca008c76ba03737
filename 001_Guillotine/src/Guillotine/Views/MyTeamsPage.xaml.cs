/*
 * Defines a Xamarin.Forms content page whose constructor just builds its XAML-declared layout,
 * with no further code-behind logic.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Guillotine.ViewModelModels;
using Rg.Plugins.Popup.Services;
using System.Net.Http;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTeamsPage : ContentPage
    {
        public MyTeamsPage()
        {
            // Creates the controls declared in the page's XAML; named elements stay null until
            // this call runs.
            InitializeComponent();
        }
    }
}
