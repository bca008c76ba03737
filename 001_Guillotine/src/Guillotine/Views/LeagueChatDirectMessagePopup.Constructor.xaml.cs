/*
 * Defines a popup page whose layout comes from XAML compiled at build time; the constructor only
 * loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

using Guillotine;
using Guillotine.Shared.Services;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueChatDirectMessagePopup : PopupPage
    {
        public LeagueChatDirectMessagePopup()
        {
            // Loads the XAML layout, so the page's XAML-defined elements exist once construction
            // ends.
            InitializeComponent();
        }
    }
}
