/*
 * Shows a grouped list of contest leagues and lets the user filter it by league type, playoff
 * type, draft speed, draft day or date range, prize pool and entry fee. The constructor creates
 * the view model and hands it a callback to ApplyAllFilters, so view-model filter changes and the
 * slider completion handlers run the same filtering. ApplyAllFilters sets a predicate on the
 * list's data source and, with the same conditions, rebuilds the view model's LeaguesExpanded
 * groups. A banner tracks network access through a connectivity subscription that is added on
 * appearing and removed on disappearing.
 */
using Guillotine.Controls;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using MvvmHelpers;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Services;
using Syncfusion.DataSource;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContestLobbyPage : ContentPage
    {
        /// <summary>
        /// Row indexes inside publicLeaguesGrid: the filter row is toggled by FilterExpand_Tapped
        /// and the swipe demo row by ShowHideGridRow.
        /// </summary>
        private const int FILTER_ROW_IN_GRID = 1;
        private const int SWIPE_DEMO_ROW_IN_GRID = 2;
        /// <summary>
        /// Fee threshold that makes the fee range open ended. When the right thumb passes it, the
        /// label becomes the threshold plus "+" and no upper fee bound applies; for example, a
        /// right value of 160 keeps a league with a fee of 500.
        /// </summary>
        double maxValueBeforePlus = 150;
        public ContestLobbyPage()
        {
            InitializeComponent();
            // Groups are keyed by LeagueFormatString, the same key ApplyAllFilters uses to build
            // LeaguesExpanded.
            listLeagues.ItemTemplate = new DataTemplate(LoadLeagueTemplate);
            listLeagues.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            listLeagues.DataSource.GroupDescriptors.Add(new GroupDescriptor { PropertyName = "LeagueFormatString" });
            // The view model must be assigned before the next line casts BindingContext to attach
            // the filter callback.
            BindingContext = new ContestLobbyViewModel();
            ((ContestLobbyViewModel)BindingContext).ApplyFilters = () => ApplyAllFilters();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The connectivity event only reports changes, so the state at appearance is checked
            // once here.
            if(Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                feConnection.IsVisible = true;
            }
            // Paired with the unsubscribe in OnDisappearing, so the handler is not added twice
            // when the page reappears and does not run while the page is hidden.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            // Any access level other than full Internet, such as local-only or constrained, keeps
            // the banner visible.
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                feConnection.IsVisible = false;
            }
            else
            {
                feConnection.IsVisible = true;
            }
        }

        private void demoRow_SwipeEnd(object sender, Syncfusion.ListView.XForms.SwipeEndedEventArgs e)
        {
            // Swipes past 70 dismiss the demo row. It is collapsed to height 0, and false is
            // stored under ShowContestLobbyDemoRow in Preferences, which persists across app
            // restarts.
            if(e.SwipeOffset > 70)
            {
                ((ContestLobbyViewModel)BindingContext).ShowSwipeDemoRow = false;
                ShowHideGridRow(publicLeaguesGrid, SWIPE_DEMO_ROW_IN_GRID, false, 0);
                Preferences.Set("ShowContestLobbyDemoRow", false);
            }
        }

        /// <summary>
        /// Sets the row height and then the visibility of every child placed in that row. An
        /// out-of-range index skips the height change but still scans the children, and then
        /// matches none of them.
        /// </summary>
        private void ShowHideGridRow(Grid grid, int rowIndex, bool visible, int rowHeight = 0)
        {
            if (rowIndex > -1 && rowIndex < grid.RowDefinitions.Count)
            {
                grid.RowDefinitions[rowIndex].Height = rowHeight;
            }
            foreach (View child in grid.Children.Where(child => Grid.GetRow(child) == rowIndex).ToList())
            {
                child.IsVisible = visible;
            }
        }

        private void ListView_GroupExpanding(object sender, Syncfusion.ListView.XForms.GroupExpandCollapseChangingEventArgs e)
        {
            Console.WriteLine("here");
        }

        private void listLeagues_SwipeEnded(object sender, Syncfusion.ListView.XForms.SwipeEndedEventArgs e)
        {
            // Uses the same 70 threshold as the demo row; only swipes past it pass the swiped item
            // to the view model.
            if (e.SwipeOffset > 70)
            {
                ((ContestLobbyViewModel)BindingContext).LeagueSwiped(e.ItemData);
            }
        }

        /// <summary>
        /// Flips the view-model flag, then copies it onto each child of the filter row. Unlike
        /// ShowHideGridRow, this leaves the row height unchanged.
        /// </summary>
        private void FilterExpand_Tapped(object sender, EventArgs e)
        {
            ((ContestLobbyViewModel)BindingContext).IsFilterCollapsedVisible = !((ContestLobbyViewModel)BindingContext).IsFilterCollapsedVisible;
            foreach (View child in publicLeaguesGrid.Children.Where(child => Grid.GetRow(child) == FILTER_ROW_IN_GRID).ToList())
            {
                child.IsVisible = ((ContestLobbyViewModel)BindingContext).IsFilterCollapsedVisible;
            }
        }

        private void MenuButtonClicked(object sender, EventArgs e)
        {
            // Each tap builds a new popup with a new view model, so no state carries over between
            // openings.
            MyTeamsFlyoutPopup popup = new MyTeamsFlyoutPopup();
            MyTeamsFlyoutPopupViewModel viewModel = new MyTeamsFlyoutPopupViewModel();
            popup.BindingContext = viewModel;
            NavigationUtility.PushAsync(popup, true);
        }

        /// <summary>
        /// Applies every condition to the list's data source and to the view model's grouped
        /// collection. It runs when the view model invokes its ApplyFilters callback and when
        /// either slider finishes a drag.
        /// </summary>
        private void ApplyAllFilters()
        {
            ContestLobbyViewModel viewModel = BindingContext as ContestLobbyViewModel;
            // Returns without changing anything if BindingContext is not a ContestLobbyViewModel.
            if (viewModel == null)
                return;

            // All conditions are combined with AND. A lookup ID of 0 turns that lookup filter off.
            listLeagues.DataSource.Filter = item => {
                GuillotineMobile_ContestLobbyLeague league = item as GuillotineMobile_ContestLobbyLeague;
                var valid = true;
                if (viewModel.FilterByLeagueType.LookupID != 0)
                    valid = valid && league.LeagueFormatString == viewModel.FilterByLeagueType.Name.ToUpper();
                if (viewModel.FilterByPlayoff.LookupID != 0)
                    valid = valid && league.CALMEDORLeagueTypeID == viewModel.FilterByPlayoff.LookupID;
                if (viewModel.FilterByDraftSpeed.LookupID != 0)
                    valid = valid && league.DraftSpeedInSeconds == viewModel.FilterByDraftSpeed.LookupID;
                // Today and tomorrow are UTC calendar days. With both checked, drafts on either
                // day pass. With neither checked, no day condition applies.
                if (viewModel.DisplayToday || viewModel.DisplayTomorrow)
                {
                    if (viewModel.DisplayToday && viewModel.DisplayTomorrow)
                    {
                        valid = valid && (league.DraftStartDateTime.Date == DateTime.UtcNow.Date || league.DraftStartDateTime.Date == DateTime.UtcNow.Date.AddDays(1));
                    }
                    else if (viewModel.DisplayToday)
                    {
                        valid = valid && league.DraftStartDateTime.Date == DateTime.UtcNow.Date;
                    }
                    else
                    {
                        valid = valid && league.DraftStartDateTime.Date == DateTime.UtcNow.Date.AddDays(1);
                    }
                }
                // DateTime.MinValue and DateTime.MaxValue mean no bound. The bounds compare date
                // parts only and are inclusive at both ends.
                if (viewModel.DateFrom > DateTime.MinValue)
                {
                    valid = valid && league.DraftStartDateTime.Date >= viewModel.DateFrom.Date;
                }
                if (viewModel.DateTo < DateTime.MaxValue)
                {
                    valid = valid && league.DraftStartDateTime.Date <= viewModel.DateTo.Date;
                }
                // The prize pool must fall inclusively between the two slider thumbs.
                valid = valid && league.PrizePoolInt >= prizePoolSlider.LeftValue && league.PrizePoolInt <= prizePoolSlider.RightValue;
                // Below the threshold the fee is bounded on both sides; for example, left 10 and
                // right 100 keep fees from 10 to 100.
                if (feeSlider.RightValue > maxValueBeforePlus)
                {
                    valid = valid && league.EntryFeeInt >= feeSlider.LeftValue;
                }
                else
                {
                    valid = valid && league.EntryFeeInt >= feeSlider.LeftValue && league.EntryFeeInt <= feeSlider.RightValue;
                }

                return valid;
            };
            // The new predicate takes effect on the listed items only after this refresh.
            listLeagues.DataSource.RefreshFilter();

            // Applies the same conditions to viewModel.Leagues to feed LeaguesExpanded. This
            // result is built apart from the data source filter above, so both copies of the
            // conditions must change together.
            IEnumerable<GuillotineMobile_ContestLobbyLeague> leagues = new ObservableRangeCollection<GuillotineMobile_ContestLobbyLeague>(viewModel.Leagues.Where(l => {
                var valid = true;
                    if (viewModel.FilterByLeagueType.LookupID != 0)
                        valid = valid && l.LeagueFormatString == viewModel.FilterByLeagueType.Name.ToUpper();
                    if (viewModel.FilterByPlayoff.LookupID != 0)
                        valid = valid && l.CALMEDORLeagueTypeID == viewModel.FilterByPlayoff.LookupID;
                    if (viewModel.FilterByDraftSpeed.LookupID != 0)
                        valid = valid && l.DraftSpeedInSeconds == viewModel.FilterByDraftSpeed.LookupID;
                    if (viewModel.DisplayToday || viewModel.DisplayTomorrow)
                    {
                        if (viewModel.DisplayToday && viewModel.DisplayTomorrow)
                        {
                            valid = valid && (l.DraftStartDateTime.Date == DateTime.UtcNow.Date || l.DraftStartDateTime.Date == DateTime.UtcNow.Date.AddDays(1));
                        }
                        else if (viewModel.DisplayToday)
                        {
                            valid = valid && l.DraftStartDateTime.Date == DateTime.UtcNow.Date;
                        }
                        else
                        {
                            valid = valid && l.DraftStartDateTime.Date == DateTime.UtcNow.Date.AddDays(1);
                        }
                    }
                    if (viewModel.DateFrom > DateTime.MinValue)
                    {
                        valid = valid && l.DraftStartDateTime.Date >= viewModel.DateFrom.Date;
                    }
                    if (viewModel.DateTo < DateTime.MaxValue)
                    {
                        valid = valid && l.DraftStartDateTime.Date <= viewModel.DateTo.Date;
                    }
                    valid = valid && l.PrizePoolInt >= prizePoolSlider.LeftValue && l.PrizePoolInt <= prizePoolSlider.RightValue;
                    if (feeSlider.RightValue > maxValueBeforePlus)
                    {
                        valid = valid && l.EntryFeeInt >= feeSlider.LeftValue;
                    }
                    else
                    {
                        valid = valid && l.EntryFeeInt >= feeSlider.LeftValue && l.EntryFeeInt <= feeSlider.RightValue;
                    }

                    return valid;
                }).ToList());

            // Cleared first so groups are rebuilt, not appended. GroupBy yields one group per
            // distinct LeagueFormatString in order of first appearance, and no matches leave the
            // collection empty.
            viewModel.LeaguesExpanded.Clear();
            List<GuillotineMobile_ContestLobbyLeagueExpanded> expanded = leagues.GroupBy(l => l.LeagueFormatString)
                .Select(g =>
                    new GuillotineMobile_ContestLobbyLeagueExpanded()
                    {
                        LeagueFormatString = g.Key,
                        Leagues = new ObservableRangeCollection<GuillotineMobile_ContestLobbyLeague>(g.ToList())
                    }
                    ).ToList();
            // Adds all groups in one range operation, with the change reported as an Add.
            viewModel.LeaguesExpanded.AddRange(expanded, NotifyCollectionChangedAction.Add);
        }

        /// <summary>
        /// Updates the label while dragging, formatted as currency with no decimals. Filtering
        /// waits for ValueChangeCompleted.
        /// </summary>
        private void prizePoolSlider_LeftValueChanged(object sender, Controls.EventArgs<double> e)
        {
            ContestLobbyViewModel viewModel = BindingContext as ContestLobbyViewModel;
            if (viewModel == null)
                return;
            viewModel.PrizePoolMin = prizePoolSlider.LeftValue.ToString("C0");
        }

        private void prizePoolSlider_RightValueChanged(object sender, Controls.EventArgs<double> e)
        {
            ContestLobbyViewModel viewModel = BindingContext as ContestLobbyViewModel;
            if (viewModel == null)
                return;
            viewModel.PrizePoolMax = prizePoolSlider.RightValue.ToString("C0");
        }

        /// <summary>
        /// Refreshes both labels to the final thumb positions before filtering.
        /// </summary>
        private void prizePoolSlider_ValueChangeCompleted(object sender, EventArgs e)
        {
            ContestLobbyViewModel viewModel = BindingContext as ContestLobbyViewModel;
            if (viewModel == null)
                return;
            viewModel.PrizePoolMin = prizePoolSlider.LeftValue.ToString("C0");
            viewModel.PrizePoolMax = prizePoolSlider.RightValue.ToString("C0");
            ApplyAllFilters();
        }

        private void feeSlider_LeftValueChanged(object sender, Controls.EventArgs<double> e)
        {
            ContestLobbyViewModel viewModel = BindingContext as ContestLobbyViewModel;
            if (viewModel == null)
                return;
            viewModel.FeeMin = feeSlider.LeftValue.ToString("C0");
        }

        private void feeSlider_RightValueChanged(object sender, Controls.EventArgs<double> e)
        {
            ContestLobbyViewModel viewModel = BindingContext as ContestLobbyViewModel;
            if (viewModel == null)
                return;
            // Shows the threshold with "+" once the right thumb passes it, matching the open upper
            // bound in ApplyAllFilters.
            if (feeSlider.RightValue > maxValueBeforePlus)
            {
                viewModel.FeeMax = maxValueBeforePlus.ToString("C0") + "+";
            }
            else
            {
                viewModel.FeeMax = feeSlider.RightValue.ToString("C0");
            }
        }

        /// <summary>
        /// Follows the prize pool completion handler but keeps the open-ended fee label, then
        /// applies all filters.
        /// </summary>
        private void feeSlider_ValueChangeCompleted(object sender, EventArgs e)
        {
            ContestLobbyViewModel viewModel = BindingContext as ContestLobbyViewModel;
            if (viewModel == null)
                return;
            viewModel.FeeMin = feeSlider.LeftValue.ToString("C0");
            if (feeSlider.RightValue > maxValueBeforePlus)
            {
                viewModel.FeeMax = maxValueBeforePlus.ToString("C0") + "+";
            }
            else
            {
                viewModel.FeeMax = feeSlider.RightValue.ToString("C0");
            }
            ApplyAllFilters();
        }
    }
}
