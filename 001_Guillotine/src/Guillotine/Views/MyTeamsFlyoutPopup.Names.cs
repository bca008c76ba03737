using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Guillotine.Views
{
    // The named elements that InitializeLayout (Guillotine/Guillotine/Views/MyTeamsFlyoutPopup.Layout.xaml.cs) builds in code
    // and assigns; the popup's .xaml does not name them.
    public partial class MyTeamsFlyoutPopup : PopupPage
    {
        /// <summary>
        /// Both are null until InitializeLayout assigns them.
        /// </summary>
        private CarouselView BannerCarouselView;
        private IndicatorView MainCarouselIndicator;
    }
}
