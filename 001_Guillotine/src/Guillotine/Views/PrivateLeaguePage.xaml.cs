using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class PrivateLeaguePage : ContentPage
    {
        private StackLayout BuildLeagueCreationLayout()
        {
            var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(PrivateLeagueViewModel.PageAppearingCommand));
            Behaviors.Add(appearingBehavior);

            var backButtonBehavior = new BackButtonBehavior();
            backButtonBehavior.SetBinding(BackButtonBehavior.CommandProperty, nameof(PrivateLeagueViewModel.CloseCommand));
            Shell.SetBackButtonBehavior(this, backButtonBehavior);

            ActivityIndicator = new ActivityIndicator();
            ActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(PrivateLeagueViewModel.IsBusy));
            ActivityIndicator.SetBinding(IsVisibleProperty, nameof(PrivateLeagueViewModel.IsBusy));

            var busyGrid = new Grid { Children = { ActivityIndicator } };
            busyGrid.SetBinding(IsVisibleProperty, nameof(PrivateLeagueViewModel.BusyGridIsVisible));

            var leagueNameEntry = new Entry();
            leagueNameEntry.SetBinding(Entry.TextProperty, nameof(PrivateLeagueViewModel.LeagueName));

            var aboutNumberTeamsButton = new ImageButton();
            aboutNumberTeamsButton.SetBinding(ImageButton.CommandProperty, nameof(PrivateLeagueViewModel.AboutNumberTeamsCommand));

            ExpectedNumberOfTeamsPicker = new Picker();
            ExpectedNumberOfTeamsPicker.SetBinding(Picker.ItemsSourceProperty, nameof(PrivateLeagueViewModel.ExpectedNumberOfTeamsOptions));
            ExpectedNumberOfTeamsPicker.SetBinding(Picker.SelectedItemProperty, nameof(PrivateLeagueViewModel.ExpectedNumberOfTeamsValue));

            StartWeekPicker = new Picker();
            StartWeekPicker.SetBinding(Picker.ItemsSourceProperty, nameof(PrivateLeagueViewModel.StartWeeks));
            StartWeekPicker.SetBinding(Picker.SelectedItemProperty, nameof(PrivateLeagueViewModel.StartWeek));

            DraftSpeedPicker = new Picker();
            DraftSpeedPicker.SetBinding(Picker.ItemsSourceProperty, nameof(PrivateLeagueViewModel.DraftPickTimers));
            DraftSpeedPicker.SetBinding(Picker.SelectedItemProperty, nameof(PrivateLeagueViewModel.DraftPickTimer));

            DraftStartDatePicker = new DatePicker();
            DraftStartDatePicker.SetBinding(DatePicker.DateProperty, nameof(PrivateLeagueViewModel.DraftStartDate));

            DraftStartTimePicker = new Picker();
            DraftStartTimePicker.SetBinding(Picker.ItemsSourceProperty, nameof(PrivateLeagueViewModel.DraftStartTimes));
            DraftStartTimePicker.SetBinding(Picker.SelectedItemProperty, nameof(PrivateLeagueViewModel.DraftStartTime));

            var autoRandomizeInactiveImage = new Image();
            autoRandomizeInactiveImage.SetBinding(IsVisibleProperty, nameof(PrivateLeagueViewModel.AutoRandomizeDraftOrderOptionInactive));

            var autoRandomizeActiveImage = new Image();
            autoRandomizeActiveImage.SetBinding(IsVisibleProperty, nameof(PrivateLeagueViewModel.AutoRandomizeDraftOrderOptionActive));

            var autoRandomizeFrame = new Frame { Content = new Grid { Children = { autoRandomizeInactiveImage, autoRandomizeActiveImage } } };
            autoRandomizeFrame.SetBinding(StyleProperty, nameof(PrivateLeagueViewModel.AutoRandomizeDraftOrderOptionFrameStyle));
            autoRandomizeFrame.GestureRecognizers.Add(CreateTapGesture(nameof(PrivateLeagueViewModel.AutoRandomizeDraftOrderSettingChangedCommand)));

            var aboutLeagueFormatButton = new ImageButton();
            aboutLeagueFormatButton.SetBinding(ImageButton.CommandProperty, nameof(PrivateLeagueViewModel.AboutLeagueFormatCommand));

            var lastManStandingLabel = new Label();
            lastManStandingLabel.SetBinding(StyleProperty, nameof(PrivateLeagueViewModel.LastManStandingLabelStyle));
            lastManStandingLabel.GestureRecognizers.Add(CreateTapGesture(nameof(PrivateLeagueViewModel.LastManStandingCommand)));

            var lastManStandingFrame = new Frame { Content = lastManStandingLabel };
            lastManStandingFrame.SetBinding(StyleProperty, nameof(PrivateLeagueViewModel.LastManStandingLeagueFormatFrameStyle));
            lastManStandingFrame.GestureRecognizers.Add(CreateTapGesture(nameof(PrivateLeagueViewModel.LastManStandingCommand)));

            var finalFourLabel = new Label();
            finalFourLabel.SetBinding(StyleProperty, nameof(PrivateLeagueViewModel.FinalFourLabelStyle));
            finalFourLabel.GestureRecognizers.Add(CreateTapGesture(nameof(PrivateLeagueViewModel.FinalFourCommand)));

            var finalFourFrame = new Frame { Content = finalFourLabel };
            finalFourFrame.SetBinding(StyleProperty, nameof(PrivateLeagueViewModel.FinalFourLeagueFormatFrameStyle));
            finalFourFrame.GestureRecognizers.Add(CreateTapGesture(nameof(PrivateLeagueViewModel.FinalFourCommand)));

            var optimalLineUpFrame = new Frame();
            optimalLineUpFrame.GestureRecognizers.Add(CreateTapGesture(nameof(PrivateLeagueViewModel.OptimalLineUpSettingChangedCommand)));

            var expandRostersFrame = new Frame();
            expandRostersFrame.SetBinding(StyleProperty, nameof(PrivateLeagueViewModel.ExpandRostersOptionFrameStyle));

            var settingsStack = new StackLayout
            {
                Children =
                {
                    leagueNameEntry,
                    aboutNumberTeamsButton,
                    ExpectedNumberOfTeamsPicker,
                    StartWeekPicker,
                    DraftSpeedPicker,
                    DraftStartDatePicker,
                    DraftStartTimePicker,
                    autoRandomizeFrame,
                    aboutLeagueFormatButton,
                    lastManStandingFrame,
                    finalFourFrame,
                    optimalLineUpFrame,
                    expandRostersFrame
                }
            };

            var leagueCreationGrid = new Grid { Children = { new ScrollView { Content = settingsStack } } };
            leagueCreationGrid.SetBinding(IsVisibleProperty, nameof(PrivateLeagueViewModel.LeagueCreationGridIsVisible));

            Content = new Grid { Children = { leagueCreationGrid, busyGrid } };

            return settingsStack;
        }

        private static TapGestureRecognizer CreateTapGesture(string commandPath)
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);

            return tapGesture;
        }
    }
}
