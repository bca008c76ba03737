using Guillotine.Shared.Models;
using Syncfusion.ListView.XForms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GraveyardPage : ContentPage
    {
        GraveyardListViewModel viewModel;

        public GraveyardPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // The same instance serves as the binding context and as the target of the event
            // wiring below.
            BindingContext = viewModel = new GraveyardListViewModel();

            GraveyardList.GroupTapped += GraveyardList_GroupTapped;
            GraveyardList.Scrolled += GraveyardList_Scrolled;

            viewModel.GraveyardItems.CollectionChanged += GraveyardItems_CollectionChanged;

            refreshView.BackgroundColor = (Color)Application.Current.Resources["PrimaryLightColor"];
            refreshView.Refreshing += RefreshView_Refreshing;
            // Handlers run in the order they were added, so RefreshView_Refreshing resets the page
            // before the view model starts its async refresh.
            refreshView.Refreshing += viewModel.GraveyardItems_RefreshingAsync;

            filterButton.Clicked += viewModel.FilterOptions_Clicked;
        }

        protected override void OnAppearing()
        {
            System.Diagnostics.Debug.WriteLine($"{nameof(GraveyardPage)}: OnAppearing called.");

            // The page is built in AfterDatasetCreated once the view model reports that the
            // dataset exists.
            MessagingCenter.Subscribe<GraveyardListViewModel>(this, MessageCenterKeys.DatasetCreated, AfterDatasetCreated);

            refreshView.RefreshColor = (Color)Application.Current.Resources["FilterIconColor"];

            // This is true only for a logged-in user whose dataset year or week differs from the
            // stored season settings.
            if (IsPageRebuildRequired(viewModel.Dataset.OffWaiverYear, viewModel.Dataset.OffWaiverWeek))
            {
                // will only be executed when the current season and year filters (which are stored in Preferences) differ from the existing dataset year/week (set in an app session)
                // reason for checking against Preferences, as well instead of just building the page when the SecuredStorage-based FantasyLeagues are not yet initialized is
                // to avoid creating a brand new dataset when the app is launched/returns from the background without that information persisting (it is persisted when the app returns from the background)
                PromptToRebuildExistingPage();
            }
            else
            {
                GraveyardList.IsVisible = true;
                GraveyardList.ItemsSource = viewModel.GraveyardItems;
            }
        }

        // item layout of a rostered player row
        static DataTemplate CreateRosteredPlayerTemplate()
        {
            return new DataTemplate(() =>
            {
                var headshot = new Image();
                headshot.SetBinding(Image.SourceProperty, nameof(RosteredPlayerViewModel.HeadshotImageUrl));

                var name = new Label();
                name.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.FirstInitialAndLastName));

                var injuryStatus = new Label();
                injuryStatus.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.InjuryStatus), BindingMode.TwoWay);

                var teamAndPosition = new Label();
                teamAndPosition.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.NFLTeamAndPositionLabel));

                var points = new Label();
                points.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.PointsWithText));

                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        headshot,
                        new StackLayout { Children = { name, injuryStatus, teamAndPosition } },
                        points
                    }
                };
            });
        }

        void GraveyardItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // this method is called when new items are added to groups (e.g. AFC -> one team: items added) AND when new items are prepended or appended
            if (viewModel.Dataset.AFCGroup.Count > 0
                && viewModel.Dataset.NFCGroup.Count > 0
                && viewModel.Dataset.AFCGroup.GroupName == GraveyardDataset.DefaultAFCGroupName
                && viewModel.Dataset.NFCGroup.GroupName == GraveyardDataset.DefaultNFCGroupName
                && !viewModel.GraveyardItems.Contains(viewModel.Dataset.AFCGroup))
            {
                // only inserts new groups into the group collection the first time the page is created
                // subsequent attempts to insert the groups will fail because at that point the groups will contain the team playerscore items
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The check is repeated on the main thread because several change
                    // notifications can queue this callback before the first one runs. Without it
                    // the groups would be inserted twice.
                    if (viewModel.GraveyardItems.Contains(viewModel.Dataset.AFCGroup)) return;
                    // Inserting at positions 0 and 1 keeps AFC and NFC as the first two groups,
                    // which the group-tap handler relies on. These inserts raise this event again,
                    // but the outer Contains check then fails, so no further work is queued.
                    viewModel.GraveyardItems.Insert(0, viewModel.Dataset.AFCGroup);
                    viewModel.GraveyardItems.Insert(1, viewModel.Dataset.NFCGroup);
                });
            }
        }

        void GraveyardList_GroupTapped(object sender, SfListViewGroupTappedEventArgs e)
        {
            // Group index 0 is the AFC group and index 1 is the NFC group, because of the insert
            // order in GraveyardItems_CollectionChanged.
            if (e.Index == 0)
            {
                // set the first item (if it exists in viewModel.Items) of Group[0] (AFC playerscorewidget) to the let's go wreck this roster message and call it done
                if (viewModel.Dataset.AFCGroup.Count > 0)
                {
                    // only do this if the group contains at least one team's rostered players
                    viewModel.Dataset.AFCGroup[0].BuildSummaryMessage();
                }
            }
            if (e.Index == 1)
            {
                // set the first item (if it exists in viewModel.Items) of Group[1] (NFC playerscorewidget) to the let's go wreck this roster message and call it done
                if (viewModel.Dataset.NFCGroup.Count > 0)
                {
                    // only do this if the group contains at least one team's rostered players
                    viewModel.Dataset.NFCGroup[0].BuildSummaryMessage();
                }
            }
        }

        async void GraveyardList_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            Debug.WriteLine($"GraveyardPage:GraveyardList_Scrolled: FirstVisible: {e.FirstVisibleItemIndex}, LastVisible: {e.LastVisibleItemIndex}, HOff: {e.HorizontalOffset}");
            Debug.WriteLine($"GraveyardPage:GraveyardList_Scrolled: CenterItem:   {e.CenterItemIndex}, VOff: {e.VerticalOffset}");

            // Get the data either from Source or DataSource
            IList dataModels = ((SfListView)sender).DataSource.DisplayItems as IList ?? ((SfListView)sender).DataSource.DisplayItems;

            // Paging starts once the last visible index comes within 15 of the end. With 100
            // display items, loading begins when index 85 becomes visible. Nothing loads once
            // HaveMorePlayerScoresToLoad is false.
            if (e.LastVisibleItemIndex >= dataModels.Count - 15 && viewModel.HaveMorePlayerScoresToLoad)
                await Task.Run(viewModel.LoadMorePlayerScoresAsync);
        }

        void AfterDatasetCreated(GraveyardListViewModel viewModel)
        {
            // This parameter hides the viewModel field, so everything below works on the instance
            // that sent the message.
            if (viewModel == null) return;

            refreshView.IsRefreshing = false;

            // Unsubscribing makes this handler run once per subscription. OnAppearing subscribes
            // again each time the page appears.
            MessagingCenter.Unsubscribe<GraveyardListViewModel>(this, MessageCenterKeys.DatasetCreated);

            GraveyardList.ItemsSource = viewModel.GraveyardItems;

            StartupLoadingIndicator.IsRunning = false;
            GraveyardList.IsVisible = true;

            // this is here because the SfPopupLayout fails to initialize/instantiate properly when the page is first created
            // when this is in its own method and initialized in OnAppearing the popup looks correctly and works initially
            GraveyardListRatingsPopup.Caption = "Guillotine";
            GraveyardListRatingsPopup.PopupView.AppearanceMode = Syncfusion.XForms.PopupLayout.AppearanceMode.TwoButton;
            GraveyardListRatingsPopup.PopupView.AcceptButtonText = "Rate Now!";
            GraveyardListRatingsPopup.PopupView.DeclineButtonText = "No Thanks";
            GraveyardListRatingsPopup.PopupView.HeaderTitle =
                viewModel.SetRateMyAppMessage(DeviceInfo.Platform == DevicePlatform.Android);
            GraveyardListRatingsPopup.PopupView.AcceptCommand = new Command(() => UserAppRatingVerdict(true));
            GraveyardListRatingsPopup.PopupView.DeclineCommand = new Command(() => UserAppRatingVerdict(false));
        }

        // once any of these things happen, the message is never to be displayed again
        void UserAppRatingVerdict(bool userSaidRateNow)
        {
            // Both buttons close the popup and record the verdict, so either answer stops the
            // prompt.
            GraveyardListRatingsPopup.IsOpen = false;
            AppSettings.DidUserRateApp = true;
            if (userSaidRateNow)
                Xamarin.Essentials.AppInfo.ShowSettingsUI();
        }

        async void PromptToRebuildExistingPage()
        {
            var message = $"{viewModel.Dataset.OffWaiverYear} Week {viewModel.Dataset.OffWaiverWeek} is the current league year. Rebuild the league data to continue?";

            // Declining leaves the existing data in place, and the prompt is shown again on the
            // next appearance while the mismatch remains.
            var rebuild = await DisplayAlert("Guillotine", message, "Let's Go!", "Maybe Later");
            if (rebuild)
                await PromptToRebuildExistingPageAction();
        }

        private async Task PromptToRebuildExistingPageAction()
        {
            try
            {
                StartupLoadingIndicator.IsRunning = true;
                StartupLoadingIndicator.IsVisible = true;
                refreshView.IsRefreshing = true;

                // The dataset build runs on a worker thread so the loading indicator can keep
                // animating.
                var task = Task.Run(async () =>
                {
                    // This uses the first fantasy league. If the list is empty, the indexer throws
                    // and the catch above records the error.
                    await viewModel.BuildOrRefreshDataset(AppSettings.CurrentSeasonEndingYear, AppSettings.CurrentSeasonWeek, viewModel.FantasyLeagues[0]);
                });

                await task;
            }
            catch (Exception ex)
            {
                EventTracking.SendEvent("PromptToRebuildExistingPage Error", ex.Message);
                // The finally block still runs after this return, so the list and indicators are
                // restored even when the rebuild fails.
                return;
            }
            finally
            {
                GraveyardList.ItemsSource = viewModel.GraveyardItems;

                StartupLoadingIndicator.IsRunning = false;
                GraveyardList.IsVisible = true;
                refreshView.IsRefreshing = false;
            }
        }

        // force the SfListView to pull down and refresh with new data, then set the new itemsource
        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            GraveyardList.ItemsSource = viewModel.GraveyardItems;
            StartupLoadingIndicator.IsRunning = false;
            GraveyardList.IsVisible = true;
            refreshView.IsRefreshing = false;
        }

        bool IsPageRebuildRequired(int currentOffWaiverYear, int currentOffWaiverWeek)
        {
            bool rebuildReqd = false;

            if (App.IsUserLoggedIn)
            {
                // A mismatch in either the year or the week is enough to trigger a rebuild.
                if (currentOffWaiverYear != AppSettings.CurrentSeasonEndingYear || currentOffWaiverWeek != AppSettings.CurrentSeasonWeek)
                {
                    rebuildReqd = true;
                }
            }

            System.Diagnostics.Debug.WriteLine($"{nameof(GraveyardPage)}: IsPageRebuildRequired: {rebuildReqd}");

            return rebuildReqd;
        }
    }
}
