/*
 * Builds the popup from its XAML at runtime, then binds the named page and team picker to fields.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Guillotine.Views
{
    public partial class TeamRosterPopup : PopupPage
    {
        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(TeamRosterPopup));
            // These lookups must follow LoadFromXaml, which creates and registers the named
            // elements.
            GuillotineTeamRosterPopupPage = this.FindByName<PopupPage>("GuillotineTeamRosterPopupPage");
            TeamPicker = this.FindByName<Picker>("TeamPicker");
        }
    }
}
