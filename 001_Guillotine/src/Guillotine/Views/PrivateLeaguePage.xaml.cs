/*
 * Builds the private-league creation page in code and binds each control to a
 * PrivateLeagueViewModel. The constructor first calls BuildLeagueCreationLayout. That method
 * attaches the appearing and back-button behaviors, creates the pickers and option frames, sets
 * the page Content to a grid holding the settings scroll view and a busy overlay, and returns the
 * settings stack. The constructor then sets the binding context and finishes that stack.
 * CreateTapGesture supplies the command-bound tap recognizers used by the tappable frames and
 * labels.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class PrivateLeaguePage : ContentPage
    {
        public PrivateLeaguePage()
        {
            // This call must come first because it creates the picker fields configured below;
            // touching their Title before it runs would dereference null fields.
            var settings = BuildLeagueCreationLayout();
            // The layout's bindings are given only property paths, so they start resolving once
            // this context is set. Children added afterwards inherit the same context from their
            // parent stack.
            BindingContext = new PrivateLeagueViewModel();

            // What the built layout leaves to its caller: the pickers' titles and item texts, the commissioner's team name,
            // the Zombie format, the fee, the validation message and the step to payment.
            ExpectedNumberOfTeamsPicker.Title = "Expected Teams";
            // Without an ItemDisplayBinding a Picker shows each item's ToString, as the draft
            // speed and start time pickers do; these two pickers show the items' Description
            // instead.
            ExpectedNumberOfTeamsPicker.ItemDisplayBinding = new Binding(nameof(ExpectedNumberOfTeamsOption.Description));
            StartWeekPicker.Title = "Start Week";
            StartWeekPicker.ItemDisplayBinding = new Binding(nameof(StartWeekDetails.Description));
            DraftSpeedPicker.Title = "Draft Speed";
            DraftStartTimePicker.Title = "Draft Start Time";

            var teamNameEntry = new Entry { Placeholder = "Team Name" };
            teamNameEntry.SetBinding(Entry.TextProperty, nameof(PrivateLeagueViewModel.CommishTeamName));
            // Index 1 puts the team name entry right after the league name entry at index 0 and
            // before the number-of-teams info button, shifting the later children down by one.
            settings.Children.Insert(1, teamNameEntry);

            var zombieFrame = new Frame { Content = new Label { Text = "Zombie" } };
            zombieFrame.SetBinding(StyleProperty, nameof(PrivateLeagueViewModel.ZombieFormatFrameStyle));
            zombieFrame.GestureRecognizers.Add(CreateTapGesture(nameof(PrivateLeagueViewModel.ZombieCommand)));

            var feeLabel = new Label();
            // With this stringFormat, a fee value of 25 displays as "League fee: 25".
            feeLabel.SetBinding(Label.TextProperty, nameof(PrivateLeagueViewModel.PrivateLeagueFee), stringFormat: "League fee: {0}");
            var validationLabel = new Label { TextColor = Color.Red };
            validationLabel.SetBinding(Label.TextProperty, nameof(PrivateLeagueViewModel.ValidationMessage));
            var proceedButton = new Button { Text = "Proceed to Payment" };
            // A command bound to a Button also drives its enabled state through the command's
            // CanExecute.
            proceedButton.SetBinding(Button.CommandProperty, nameof(PrivateLeagueViewModel.ProceedToPaymentCommand));
            // These are appended after expandRostersFrame, so the Zombie option sits below all
            // other settings rather than next to the Last Man Standing and Final Four frames.
            settings.Children.Add(zombieFrame);
            settings.Children.Add(feeLabel);
            settings.Children.Add(validationLabel);
            settings.Children.Add(proceedButton);
        }

        private StackLayout BuildLeagueCreationLayout()
        {
            // Runs PageAppearingCommand each time the page's Appearing event fires, not only on
            // first construction.
            var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(PrivateLeagueViewModel.PageAppearingCommand));
            Behaviors.Add(appearingBehavior);

            var backButtonBehavior = new BackButtonBehavior();
            backButtonBehavior.SetBinding(BackButtonBehavior.CommandProperty, nameof(PrivateLeagueViewModel.CloseCommand));
            // Giving Shell's back button a command replaces its default back navigation with
            // CloseCommand.
            Shell.SetBackButtonBehavior(this, backButtonBehavior);

            ActivityIndicator = new ActivityIndicator();
            // Binding both IsRunning and IsVisible to IsBusy hides the spinner entirely while
            // idle, not just stopping it.
            ActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(PrivateLeagueViewModel.IsBusy));
            ActivityIndicator.SetBinding(IsVisibleProperty, nameof(PrivateLeagueViewModel.IsBusy));

            var busyGrid = new Grid { Children = { ActivityIndicator } };
            // The overlay's visibility comes from its own flag, separate from IsBusy, so the grid
            // and the spinner inside it are toggled independently.
            busyGrid.SetBinding(IsVisibleProperty, nameof(PrivateLeagueViewModel.BusyGridIsVisible));

            var leagueNameEntry = new Entry { Placeholder = "League Name" };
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

            // Both images share one grid cell; only one is shown at a time, as the active and
            // inactive flags select.
            var autoRandomizeFrame = new Frame { Content = new Grid { Children = { autoRandomizeInactiveImage, autoRandomizeActiveImage } } };
            autoRandomizeFrame.SetBinding(StyleProperty, nameof(PrivateLeagueViewModel.AutoRandomizeDraftOrderOptionFrameStyle));
            autoRandomizeFrame.GestureRecognizers.Add(CreateTapGesture(nameof(PrivateLeagueViewModel.AutoRandomizeDraftOrderSettingChangedCommand)));

            var aboutLeagueFormatButton = new ImageButton();
            aboutLeagueFormatButton.SetBinding(ImageButton.CommandProperty, nameof(PrivateLeagueViewModel.AboutLeagueFormatCommand));

            var lastManStandingLabel = new Label { Text = "Last Man Standing" };
            lastManStandingLabel.SetBinding(StyleProperty, nameof(PrivateLeagueViewModel.LastManStandingLabelStyle));
            // The label and its frame each carry a recognizer for the same command, so a tap on
            // the text or on the frame around it selects Last Man Standing.
            lastManStandingLabel.GestureRecognizers.Add(CreateTapGesture(nameof(PrivateLeagueViewModel.LastManStandingCommand)));

            var lastManStandingFrame = new Frame { Content = lastManStandingLabel };
            lastManStandingFrame.SetBinding(StyleProperty, nameof(PrivateLeagueViewModel.LastManStandingLeagueFormatFrameStyle));
            lastManStandingFrame.GestureRecognizers.Add(CreateTapGesture(nameof(PrivateLeagueViewModel.LastManStandingCommand)));

            var finalFourLabel = new Label { Text = "Final Four" };
            finalFourLabel.SetBinding(StyleProperty, nameof(PrivateLeagueViewModel.FinalFourLabelStyle));
            // Same pairing as Last Man Standing: label and frame both trigger FinalFourCommand.
            finalFourLabel.GestureRecognizers.Add(CreateTapGesture(nameof(PrivateLeagueViewModel.FinalFourCommand)));

            var finalFourFrame = new Frame { Content = finalFourLabel };
            finalFourFrame.SetBinding(StyleProperty, nameof(PrivateLeagueViewModel.FinalFourLeagueFormatFrameStyle));
            finalFourFrame.GestureRecognizers.Add(CreateTapGesture(nameof(PrivateLeagueViewModel.FinalFourCommand)));

            var optimalLineUpFrame = new Frame();
            optimalLineUpFrame.GestureRecognizers.Add(CreateTapGesture(nameof(PrivateLeagueViewModel.OptimalLineUpSettingChangedCommand)));

            var expandRostersFrame = new Frame();
            expandRostersFrame.SetBinding(StyleProperty, nameof(PrivateLeagueViewModel.ExpandRostersOptionFrameStyle));

            // Child order here is the on-screen order, and the constructor relies on
            // leagueNameEntry being at index 0 when it inserts the team name entry.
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
            // The whole settings area is hidden or shown through one flag.
            leagueCreationGrid.SetBinding(IsVisibleProperty, nameof(PrivateLeagueViewModel.LeagueCreationGridIsVisible));

            // Both grids occupy the same cell, and busyGrid is added last, so when visible it is
            // drawn over the creation grid.
            Content = new Grid { Children = { leagueCreationGrid, busyGrid } };

            // The stack is returned so the constructor can insert and append the controls it
            // builds itself.
            return settingsStack;
        }

        /// <summary>
        /// The binding uses only a path, so it resolves against the binding context of the view the
        /// recognizer is added to. That makes a name such as FinalFourCommand reach the page's view
        /// model.
        /// </summary>
        private static TapGestureRecognizer CreateTapGesture(string commandPath)
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);

            return tapGesture;
        }
    }
}
