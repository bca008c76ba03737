/*
 * Builds the scoreboard popup's whole visual tree in code: a header, a summary of the viewed team,
 * week navigation, and two player lists inside a card on a full-page grid. Every control is
 * data-bound without an explicit source, so each value and command comes from the page's
 * BindingContext, which is never set here and must be set by whoever shows the popup. Commands
 * close the popup and step between weeks. Read-only values come from ViewingTeam, LeagueName, the
 * week labels, StartingLineup and Bench.
 */
namespace Guillotine.Views
{
    using Guillotine.Shared.Models;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using Plugin.FirebasePushNotification;
    using Rg.Plugins.Popup.Pages;
    using Guillotine.ViewModels;
    using Syncfusion.ListView.XForms;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamScoreboardPopup : PopupPage
    {
        public TeamScoreboardPopup()
        {
            InitializeComponent();
            // BuildLayout runs after InitializeComponent and assigns Content last, so any content
            // declared in the XAML is replaced by this tree.
            BuildLayout();
        }

        /// <summary>
        /// Creates each control and binds it, then nests them into the layout stacks and sets the
        /// result as the page content.
        /// </summary>
        void BuildLayout()
        {
            var closeTap = new TapGestureRecognizer();
            // A binding with no Source resolves against the inherited BindingContext, so this
            // recognizer fires whatever CloseCommand that context exposes.
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TeamScoreboardPopupViewModel.CloseCommand));

            var closeButton = new Button { Text = "X" };
            closeButton.SetBinding(Button.CommandProperty, nameof(TeamScoreboardPopupViewModel.CloseCommand));

            var teamNameLabel = new Label { FontAttributes = FontAttributes.Bold };
            // Dotted string paths like this one are not checked by the compiler, unlike the nameof
            // bindings, so renaming ViewingTeam or its properties breaks them silently at runtime.
            teamNameLabel.SetBinding(Label.TextProperty, "ViewingTeam.TeamName");

            var leagueNameLabel = new Label();
            leagueNameLabel.SetBinding(Label.TextProperty, nameof(TeamScoreboardPopupViewModel.LeagueName));

            var pointsLabel = new Label();
            pointsLabel.SetBinding(Label.TextProperty, "ViewingTeam.Points");

            var rankLabel = new Label();
            rankLabel.SetBinding(Label.TextProperty, "ViewingTeam.Rank");

            var projectedPointsLabel = new Label();
            projectedPointsLabel.SetBinding(Label.TextProperty, "ViewingTeam.ProjectedPoints");

            var minutesRemainingLabel = new Label();
            minutesRemainingLabel.SetBinding(Label.TextProperty, "ViewingTeam.PlayerMinutesRemaining");

            var inPlayLabel = new Label();
            inPlayLabel.SetBinding(Label.TextProperty, "ViewingTeam.InPlay");

            var yetToPlayLabel = new Label();
            yetToPlayLabel.SetBinding(Label.TextProperty, "ViewingTeam.YetToPlay");

            var previousWeekButton = new Button { Text = "<" };
            previousWeekButton.SetBinding(Button.CommandProperty, nameof(TeamScoreboardPopupViewModel.PreviousWeekCommand));

            var previousWeekTap = new TapGestureRecognizer();
            // The "<" button and the label beside it are bound to the same PreviousWeekCommand, so
            // tapping either one steps back a week.
            previousWeekTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TeamScoreboardPopupViewModel.PreviousWeekCommand));
            var previousWeekLabel = new Label();
            previousWeekLabel.SetBinding(Label.TextProperty, nameof(TeamScoreboardPopupViewModel.ViewingPrevWeekLabel));
            previousWeekLabel.GestureRecognizers.Add(previousWeekTap);

            var nextWeekTap = new TapGestureRecognizer();
            // The same pairing as the previous-week controls applies here: both the label and the
            // ">" button invoke NextWeekCommand.
            nextWeekTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TeamScoreboardPopupViewModel.NextWeekCommand));
            var nextWeekLabel = new Label();
            nextWeekLabel.SetBinding(Label.TextProperty, nameof(TeamScoreboardPopupViewModel.ViewingNextWeekLabel));
            nextWeekLabel.GestureRecognizers.Add(nextWeekTap);

            var nextWeekButton = new Button { Text = ">" };
            nextWeekButton.SetBinding(Button.CommandProperty, nameof(TeamScoreboardPopupViewModel.NextWeekCommand));

            var weekLabel = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand };
            weekLabel.SetBinding(Label.TextProperty, nameof(TeamScoreboardPopupViewModel.ViewingWeekLabel));

            var weekPointsLabel = new Label();
            // This label binds the same ViewingTeam.Points path as the summary's points label, so
            // both show the same value.
            weekPointsLabel.SetBinding(Label.TextProperty, "ViewingTeam.Points");

            // The template factory is called once for each list, so the starting lineup and the
            // bench each get their own ItemTemplate.
            var startingLineupList = new SfListView { ItemTemplate = CreatePlayerScoreTemplate() };
            startingLineupList.SetBinding(SfListView.ItemsSourceProperty, nameof(TeamScoreboardPopupViewModel.StartingLineup));

            var benchList = new SfListView { ItemTemplate = CreatePlayerScoreTemplate() };
            benchList.SetBinding(SfListView.ItemsSourceProperty, nameof(TeamScoreboardPopupViewModel.Bench));

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { teamNameLabel, closeButton }
            };

            var summary = new StackLayout
            {
                Children =
                {
                    leagueNameLabel,
                    pointsLabel,
                    rankLabel,
                    projectedPointsLabel,
                    minutesRemainingLabel,
                    inPlayLabel,
                    yetToPlayLabel
                }
            };

            var weekNavigation = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { previousWeekButton, previousWeekLabel, weekLabel, nextWeekLabel, nextWeekButton }
            };

            var card = new Frame
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        header,
                        summary,
                        weekNavigation,
                        weekPointsLabel,
                        startingLineupList,
                        benchList
                    }
                }
            };

            var background = new Grid();
            // The close tap is attached to the full-page grid that holds the card, so tapping that
            // background runs CloseCommand.
            background.GestureRecognizers.Add(closeTap);
            background.Children.Add(card);

            // Setting Content here makes the grid the popup's root, and every control inherits the
            // page's BindingContext through it.
            Content = background;
        }
    }
}
