/*
 * Sets up the FAAB landing page's data grid and ties its first group's expansion to view-model
 * events. The constructor subscribes once to the last-transactions message, locks four columns,
 * freezes two columns and sorts by Leeway. OnAppearing and OnDisappearing pair up to load or clear
 * logos, attach or detach the drilldown handler, and close this page's picker popup.
 */
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfDataGrid.XForms;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {
        public FAABLandingPage()
        {
            InitializeComponent();

            // The handler unsubscribes itself on the first non-null payload, so group 0 is
            // expanded once. A null payload leaves the subscription in place.
            MessagingCenter.Subscribe<Pages.LinkLeagueStep1, FAABTransactionsGroupCollection>(this, Helpers.MessageKeys.LastTransactions, (obj, data) =>
            {
                if (data != null)
                {
                    MessagingCenter.Unsubscribe<Pages.LinkLeagueStep1, FAABTransactionsGroupCollection>(this, Helpers.MessageKeys.LastTransactions);
                    dataGrid.ExpandGroup(0);
                }
            });

            projectionsSelector.PickerItems = Helpers.PickerSetup.FAABProjectionSelector();

            equity.Locked = true;
            bench.Locked = true;
            roi.Locked = true;
            leeway.Locked = true;
            // The first two columns stay in view while the grid scrolls sideways.
            dataGrid.FrozenColumns = 2;
            // The name must match a grid column's mapping name for the initial descending sort to
            // apply.
            dataGrid.SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = "Leeway", SortDirection = ListSortDirection.Descending });

            if (Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Phone)
            {
                imgLogo.WidthRequest = 180;
                imgLogo.HeightRequest = 75;
            }

        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Logos are awaited before the handler is attached, so drilldown changes are handled
            // only after loading finishes.
            await FAABLandingPageViewModel.GetSleeperFAABLogos();
            FAABLandingPageViewModel.DrilldownUpdated += EvalDrilldownUpdated;
        }
        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            // This detach mirrors the += in OnAppearing, so each reappearance leaves exactly one
            // handler attached.
            FAABLandingPageViewModel.DrilldownUpdated -= EvalDrilldownUpdated;
            if (dataGrid.GroupExpanded)
            {
                dataGrid.ExpandGroup(0);
            }

            // Only this page's picker is popped, and only if it is on top of the popup stack, so
            // any other popup stays open.
            if (PopupNavigation.Instance.PopupStack.LastOrDefault() == rosteredPlayerPicker)
            {
                await PopupNavigation.Instance.PopAsync();
            }
            await FAABLandingPageViewModel.ClearSleeperFAABLogos();
        }
        private void EvalDrilldownUpdated(string updatedDrilldown)
        {
            // The incoming value is compared with the enum member's name, so "Transactions"
            // expands group 0 and any other value collapses it.
            if (updatedDrilldown == Helpers.AppEnums.FAABDrilldowns.Transactions.ToString())
            {
                dataGrid.ExpandGroup(0);
            }
            else
            {
                dataGrid.CollapseGroup(0);
            }
        }

    }
}
