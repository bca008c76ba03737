/*
 * Builds the landing page with its view model bound before the XAML loads, starts deleting old
 * images, and registers itself in Ioc.Page when no page is set.
 */
using Guillotine.Scripts.Interfaces;
using Guillotine.Shared.Extensions;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {

        public FAABLandingPage()
        {
            BindingContext = new FAABLandingPageViewModel();
            InitializeComponent();
            Shared.Helpers.Utils.DeleteAllOldImagesAsync();

            // Only the first instance built while Ioc.Page is null is stored; later instances
            // leave it unchanged.
            if (Ioc.Page is null)
            {
                Ioc.Page = this;
            }
        }
    }
}
