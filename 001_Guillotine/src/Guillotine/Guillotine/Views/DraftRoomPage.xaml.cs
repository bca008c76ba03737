/*
 * Code-behind for the draft room screen: it builds the list templates, shows a connection banner
 * that follows network changes while the page is visible, and turns swipes or taps on player rows
 * into draft requests on the bound view model. The constructor hands the view model two callbacks,
 * one to clear the search bar and one to scroll the draft-order ticker, so the view model can
 * drive these controls later. Swipe handlers share one start time and per-list row indexes, which
 * the draft methods then use to look up the player, gated by the draft state and whether the user
 * is on the clock.
 */
using Guillotine.Utilities;
using Guillotine.ViewModels;
using Guillotine.ViewModelModels;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Syncfusion.ListView.XForms.Control.Helpers;

namespace Guillotine.Views
{
    public partial class DraftRoomPage : ContentPage
    {
        /// <summary>
        /// Start and end times of the latest swipe, shared by both player lists; the span between
        /// them decides whether a swipe counts as a quick draft gesture.
        /// </summary>
        private DateTime _swipeStartTime;
        private DateTime _swipeEndTime;

        private ExtendedScrollView scrollView;
        /// <summary>
        /// Cast once in the constructor, while the ViewModel property below re-reads the binding
        /// context on every access.
        /// </summary>
        private DraftRoomViewModel viewModel;
        private int currentDraftOrderCellIndex;

        private Image availablePlayersDraftPlayerImage;
        private Image queuedPlayersDraftPlayerImage;
        private DraftRoomViewModel ViewModel => BindingContext as DraftRoomViewModel;

        // Used to determine which row's swipe view is currently in use in the Available Players list view
        private int availablePlayerIndex = -1;

        // Used to determine which row's swipe view is currently in use in the Queued Players list view
        private int queuedPlayerIndex = -1;

        public DraftRoomPage()
        {
            try
            {
                // Must run first so the named controls exist before templates and helpers touch
                // them.
                InitializeComponent();
                draftHeader.Content = BuildDraftHeader();
                sflvAvailablePlayers.ItemTemplate = CreateRankedPlayerTemplate();
                // The swipe template loaders get this page as root so the loaded templates can
                // refer back to it.
                sflvAvailablePlayers.LeftSwipeTemplate = new DataTemplate(new AvailablePlayerSwipeTemplateLoader { root = this }.LoadDataTemplate);
                sflvQueuedPlayers.LeftSwipeTemplate = new DataTemplate(new QueuedPlayerSwipeTemplateLoader { root = this }.LoadDataTemplate);
                draftBoard.ItemTemplate = new DataTemplate(LoadDraftBoardPickTemplate);
                starters.ItemTemplate = new DataTemplate(new RosterSlotTemplate().LoadDataTemplate);
                bench.ItemTemplate = new DataTemplate(new BenchSlotTemplate().LoadDataTemplate);
                // Read after InitializeComponent so any binding context set by the XAML is
                // present.
                viewModel = (DraftRoomViewModel)BindingContext;

                // Called here only to register the callback on the view model; nothing is cleared
                // at construction.
                ClearSearchBarText(this, new EventArgs());

                scrollView = SfListViewHelper.GetScrollView(draftOrderTicker);

                // Like the search-bar call above, this only registers the ticker-scroll callback
                // for the view model to invoke.
                DisplayCurrentPickOnTeamTicker(this, new EventArgs());
            }
            catch (Exception e)
            {
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only shows the banner on appearing; hiding it again is left to the connectivity
            // handler.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                feConnection.IsVisible = true;
            }

            // Subscribed on every appearance and removed in OnDisappearing, so the handler is
            // attached once per visible period.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Unbind handler when page disappears
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                feConnection.IsVisible = false;
            }
            else
            {
                feConnection.IsVisible = true;
            }
        }

        public void ClearSearchBarText(Object sender, EventArgs e)
        {
            // The view model invokes this delegate when it wants the search text emptied; the null
            // check covers the search bar not existing.
            ViewModel.ClearSearchBarText = () =>
            {
                if (srcBar != null)
                {
                    srcBar.Text = "";
                }
            };
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the platform does not
            // pop this page.
            return true;
        }

        public void DisplayCurrentPickOnTeamTicker(Object sender, EventArgs e)
        {
            // Scrolls the draft-order ticker without animation so the chosen row sits at the
            // start; for example, with a current cell index of 5 and the condition met, row 4 is
            // placed first, which keeps the previous pick in view.
            ViewModel.DisplayCurrentPickOnTeamTicker = () =>
            {
                int index = viewModel.CurrentDraftOrderCellIndex;
                int lastCell = viewModel.DraftBoard.Count - 1;


                if (currentDraftOrderCellIndex < lastCell)
                {
                    index = viewModel.CurrentDraftOrderCellIndex - 1;
                }

                draftOrderTicker.LayoutManager.ScrollToRowIndex(index, Syncfusion.ListView.XForms.ScrollToPosition.Start, false);
            };
        }

        private void lvAvailablePlayers_SwipeStarted(object sender, Syncfusion.ListView.XForms.SwipeStartedEventArgs e)
        {
            // Cleared to -1 so a swipe that never ends leaves no stale row for the draft methods
            // to use.
            availablePlayerIndex = -1;
            _swipeStartTime = DateTime.Now;
        }

        private void lvAvailablePlayers_SwipeEnded(object sender, Syncfusion.ListView.XForms.SwipeEndedEventArgs e)
        {
            // Index into FilteredPlayerPool, so it is only valid against the filtered list as
            // currently shown.
            availablePlayerIndex = e.ItemIndex;

            if (availablePlayersDraftPlayerImage != null && availablePlayerIndex >= 0)
            {
                var item = ViewModel.FilteredPlayerPool[availablePlayerIndex];

                // Picks the dark or light draft icon to match the current app theme.
                availablePlayersDraftPlayerImage.Source = Application.Current.RequestedTheme == OSAppTheme.Dark ?
                    ImageSource.FromResource("fl_icon_Draft_Dark.png") :
                    ImageSource.FromResource("fl_icon_Draft_Light.png");
            }

            // Only a swipe wider than 70 and shorter than 100 ms drafts: offset 80 after 60 ms
            // drafts the player, while offset 80 after 150 ms is only logged.
            if (e.SwipeOffset > 70)
            {
                _swipeEndTime = DateTime.Now;

                TimeSpan duration = _swipeEndTime - _swipeStartTime;

                if (duration.TotalMilliseconds < 100)
                {
                    System.Console.WriteLine("FAST swipe duration:" + duration.TotalMilliseconds);
                    RightSwipeDraftAvailablePlayer();
                }
                else
                {
                    System.Console.WriteLine("SLOW swipe duration:" + duration.TotalMilliseconds);
                }
            }
        }

        void availablePlayersDraftImage_BindingContextChanged(object sender, System.EventArgs e)
        {
            var img = availablePlayersDraftPlayerImage;
        }

        private void DraftAvailablePlayerLabel_Tapped(System.Object sender, System.EventArgs e)
        {
            // A tap drafts using the row index left by the last SwipeEnded on this list.
            RightSwipeDraftAvailablePlayer();
        }

        private void RightSwipeDraftAvailablePlayer()
        {
            // Any state other than 0 to 4 falls to the default case and does nothing except reset
            // the swipe.
            int currentState = viewModel.DraftRoomVM.DraftState.DraftCurrentState;

            switch (currentState)
            {
                case 0:
                    // Not started
                    string notStartedMsg = "The draft has not started yet.";
                    Application.Current.MainPage.DisplayAlert("Draft Player", notStartedMsg, "OK");

                    break;
                case 1:
                case 4:
                    // Active
                    if (availablePlayerIndex >= 0)
                    {
                        // ShowDraftButton is the on-the-clock check; without it the user gets an
                        // alert instead of a draft call.
                        if (ViewModel.ShowDraftButton)
                        {
                            var item = ViewModel.FilteredPlayerPool[availablePlayerIndex];

                            ViewModel.DraftPlayer(item);
                        }
                        else
                        {
                            string notOnClockMsg = "You are not on the clock at the moment.";
                            Application.Current.MainPage.DisplayAlert("Draft Player", notOnClockMsg, "OK");
                        }
                    }

                    break;
                case 2:
                    // Paused
                    string pausedMsg = "The draft is currently paused.";
                    Application.Current.MainPage.DisplayAlert("Draft Player", pausedMsg, "OK");

                    break;
                case 3:
                    // Complete
                    string completeMsg = "The draft is complete.";
                    Application.Current.MainPage.DisplayAlert("Draft Player", completeMsg, "OK");

                    break;
                default:
                    break;
            }

            // Runs after every state, so the swipe view closes whether or not a pick was made.
            sflvAvailablePlayers.ResetSwipe(false);
        }

        private void lvQueuedPlayers_SwipeStarted(object sender, Syncfusion.ListView.XForms.SwipeStartedEventArgs e)
        {
            queuedPlayerIndex = -1;
            _swipeStartTime = DateTime.Now;
        }

        private void lvQueuedPlayers_SwipeEnded(object sender, Syncfusion.ListView.XForms.SwipeEndedEventArgs e)
        {
            // Index into DraftQueue, used the same way FilteredPlayerPool is used for available
            // players.
            queuedPlayerIndex = e.ItemIndex;

            if (queuedPlayersDraftPlayerImage != null && queuedPlayerIndex >= 0)
            {
                var item = ViewModel.DraftQueue[queuedPlayerIndex];

                queuedPlayersDraftPlayerImage.Source = Application.Current.RequestedTheme == OSAppTheme.Dark ?
                    ImageSource.FromResource("fl_icon_Draft_Dark.png") :
                    ImageSource.FromResource("fl_icon_Draft_Light.png");
            }

            // Same 70 offset and 100 ms limits as the available-players list, measured from the
            // shared start time.
            if (e.SwipeOffset > 70)
            {
                _swipeEndTime = DateTime.Now;

                TimeSpan duration = _swipeEndTime - _swipeStartTime;

                if (duration.TotalMilliseconds < 100)
                {
                    System.Console.WriteLine("FAST swipe duration:" + duration.TotalMilliseconds);
                    RightSwipeDraftQueuedPlayer();
                }
                else
                {
                    System.Console.WriteLine("SLOW swipe duration:" + duration.TotalMilliseconds);
                }
            }
        }

        void queuedPlayersDraftImage_BindingContextChanged(object sender, System.EventArgs e)
        {
            var img = queuedPlayersDraftPlayerImage;
        }

        private void DraftQueudPlayerLabel_Tapped(System.Object sender, System.EventArgs e)
        {
            // A tap drafts using the row index left by the last SwipeEnded on the queue list.
            RightSwipeDraftQueuedPlayer();
        }

        private void RightSwipeDraftQueuedPlayer()
        {
            // Same state switch as the available-player path, except the player comes from
            // DraftQueue and goes through DraftPlayerFromQueue.
            int currentState = viewModel.DraftRoomVM.DraftState.DraftCurrentState;

            switch (currentState)
            {
                case 0:
                    // Not started
                    string notStartedMsg = "The draft has not started yet.";
                    Application.Current.MainPage.DisplayAlert("Draft Player", notStartedMsg, "OK");

                    break;
                case 1:
                case 4:
                    // Active
                    if (queuedPlayerIndex >= 0)
                    {
                        if (ViewModel.ShowDraftButton)
                        {
                            var item = ViewModel.DraftQueue[queuedPlayerIndex];

                            ViewModel.DraftPlayerFromQueue(item);
                        }
                        else
                        {
                            string notOnClockMsg = "You are not on the clock at the moment.";
                            Application.Current.MainPage.DisplayAlert("Draft Player", notOnClockMsg, "OK");
                        }
                    }

                    break;
                case 2:
                    // Paused
                    string pausedMsg = "The draft is currently paused.";
                    Application.Current.MainPage.DisplayAlert("Draft Player", pausedMsg, "OK");

                    break;
                case 3:
                    // Complete
                    string completeMsg = "The draft is complete.";
                    Application.Current.MainPage.DisplayAlert("Draft Player", completeMsg, "OK");

                    break;
                default:
                    break;
            }

            // Closes the queue list's swipe view after every outcome, including unknown states.
            sflvQueuedPlayers.ResetSwipe(false);
        }
    }
}
