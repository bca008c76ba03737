using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class TeamRosterPopupFL : PopupPage
    {
    }
}
