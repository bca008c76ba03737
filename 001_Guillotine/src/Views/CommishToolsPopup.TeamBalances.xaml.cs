/*
 * Adds a team collection for team balances to the popup page's partial class.
 */
using Rg.Plugins.Popup.Pages;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.DataSource;
using Guillotine.Shared.Models;
using System.Collections.ObjectModel;

namespace Guillotine.Views
{
    public partial class CommishToolsPopup : PopupPage
    {
        /// <summary>
        /// Adding or removing items raises collection change events that bound views can observe.
        /// </summary>
        public ObservableCollection<Team> TeamBalances { get; set; }
    }
}
