using Rg.Plugins.Popup.Pages;

namespace Guillotine.Views
{
    // The named element that InitializeComponent (Guillotine/Views/GraveyardPopup.xaml.cs) builds in code and assigns;
    // the page's .xaml files stay out, so nothing else declares it.
    public partial class GraveyardPopup : PopupPage
    {
        private GraveyardPopup GuillotineGraveyardPopup;
    }
}
