namespace Guillotine.Views
{
    using Guillotine.Shared.Models;
    using Guillotine.ViewModels;
    using Syncfusion.ListView.XForms;
    using System;    
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class FAABLandingPage : ContentPage
    {
#pragma warning disable IDE0052 // Remove unread private members

        #region Private Member Variables

        private DateTime _swipeStartTime;
        private DateTime _swipeEndTime;
        #endregion

        FAABLandingViewModel ViewModel => BindingContext as FAABLandingViewModel;
        FAABLandingViewModel viewModel;

        Image fcfsAvailablePlayersAddPlayerImage;
        int fcfsAvailablePlayerIndex = -1;

        public FAABLandingPage() 
        {
            InitializeComponent();
            LoadLandingSections();

            // Registers the clear action on the view model rather than clearing anything now.
            // BindingContext must already be a FAABLandingViewModel at this point, because the
            // "as" cast yields null otherwise and the assignment throws.
            ClearSearchBarText(this, new EventArgs());
        }

        #region Private methods

        #region Event Handlers

        #region Search bar related events

        /// <summary>
        /// Only stores a callback for the view model to run later. The null check runs when the
        /// callback fires, not when it is registered.
        /// </summary>
        public void ClearSearchBarText(object sender, EventArgs e)
        {
            ViewModel.ClearSearchBarText = new Action(() =>
            {
                if (srcBar is not null)
                {
                    srcBar.Text = string.Empty;
                }
            }); // end ClearSearchBarText = new Action
        } // end ClearSearchBarText method

        #endregion Search bar related events

        #region FCFS - SfListView related events

        /// <summary>
        /// Free Agency - Records the start of a swipe on an available free agent
        /// </summary>
        private void sflvFCFSAvailablePlayers_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            if (ViewModel.AvailablePlayersForFCFS[e.ItemIndex].IsFreeAgent)
            {
                fcfsAvailablePlayerIndex = -1;
                // The start time is recorded only for free agents. For other players the start
                // time from an earlier swipe remains, so the measured duration is usually long and
                // the swipe does not add anyone.
                _swipeStartTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Free Agency - Handles the end of a swipe; a fast right swipe adds the available player
        /// </summary>
        private void sflvFCFSAvailablePlayers_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            // Stored before anything else so that a later tap on the Add label acts on the row
            // whose swipe ended last.
            fcfsAvailablePlayerIndex = e.ItemIndex;

            if (fcfsAvailablePlayersAddPlayerImage is not null)
            {
                if (fcfsAvailablePlayerIndex >= 0)
                {
                    var fcfsAvailablePlayer = ViewModel.AvailablePlayersForFCFS[fcfsAvailablePlayerIndex];

                    fcfsAvailablePlayersAddPlayerImage.Source = (Application.Current.RequestedTheme == OSAppTheme.Dark ? ImageSource.FromResource("fl_icon_Draft_Dark.png") : ImageSource.FromResource("fl_icon_Draft_Light.png"));
                }
            }

            // A right swipe adds the player only if it travels more than 70 units and takes under
            // 100 ms. A slow or short swipe only moves the row.
            if (e.SwipeOffset > 70.0)
            {
                _swipeEndTime = DateTime.Now;
                var swipeDuration = _swipeEndTime - _swipeStartTime;

                if (swipeDuration.TotalMilliseconds < 100.0)
                {
                    // This is a fast swipe so add the player
                    System.Console.WriteLine("FAST swipe duration:" + swipeDuration.TotalMilliseconds.ToString());

                    RightSwipeAddAvailableFCFSPlayer();
                }
                else
                    System.Console.WriteLine("SLOW swipe duration:" + swipeDuration.TotalMilliseconds.ToString());
            }
        } // end of sflvFCFSAvailablePlayers_SwipeEnded

        private void fcfsAvailablePlayersAddImage_BindingContextChanged(object sender, EventArgs e)
        {
        } // end of fcfsAvailablePlayersAddImage_BindingContextChanged

        private void AddAvailableFCFSPlayerLabel_Tapped(object sender, EventArgs e)
        {
            RightSwipeAddAvailableFCFSPlayer();
        } // end of AddAvailableFCFSPlayerLabel_Tapped

        #endregion FCFS - SfListView related events

        #endregion Event Handlers

        /// <summary>
        /// Free Agency - Common routine after the right swipe is complete, or when tapping the Add label, that bids on or adds the selected available player
        /// </summary>
        private void RightSwipeAddAvailableFCFSPlayer()
        {
            if (fcfsAvailablePlayerIndex >= 0)
            {
                FreeAgentForPickup tappedFCFSPlayer = ViewModel.AvailablePlayersForFCFS[fcfsAvailablePlayerIndex];
                if (tappedFCFSPlayer.IsFreeAgent == true)
                {
                    // The FAAB period is checked first, so if both the FAAB period and FCFS are
                    // open, a bid is created instead of a direct add.
                    if (ViewModel.FAABLandingPageVM.FAABPeriodIsOpen == true)
                    {
                        // This is a FAAB bid!
                        ViewModel.CreateFAABBidWithPlayer(tappedFCFSPlayer);
                    }
                    else if (ViewModel.FAABLandingPageVM.FCFSIsOpen == true)
                    {
                        ViewModel.AddAvailableFCFSPlayer(tappedFCFSPlayer);
                    }
                    else
                    {
                        string message = ViewModel.FAABLandingPageVM.FAStatusMessage;
                        // The alert is not awaited, so this method returns while the alert is
                        // still showing.
                        Application.Current.MainPage.DisplayAlert("Add Player", message, "OK");
                    }
                }
                else
                {
                    string message = $"Player is not a free agent.";
                    Application.Current.MainPage.DisplayAlert("Add Player", message, "OK");
                }
            }
            // Runs on every path, including when no row is selected, so the swiped row always
            // returns to rest.
            sflvFCFSAvailablePlayers.ResetSwipe();
        } // end of RightSwipeAddAvailableFCFSPlayer

        #endregion Private methods
    } // end of public partial class FAABLandingPage : ContentPage

} // end of namespace Guillotine.Views
