/*
 * Builds the team roster popup's view tree in code and wires every control to the popup's view
 * model through bindings rather than direct references. None of the bindings names a source, so
 * each resolves against the BindingContext the controls inherit from the page. Closing, switching
 * between expanded and compact views, and the roster data all flow through view model commands and
 * properties. The two roster lists are kept in fields so that other members of the class can reach
 * them.
 */
using Guillotine.Models;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using System.Net.Http;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class TeamRosterPopupFL : PopupPage
    {
        private View BuildRosterLayout()
        {
            // Taps on this transparent layer run the same CloseCommand as the Close button, so
            // tapping outside the content dismisses the popup.
            var backgroundTap = new TapGestureRecognizer();
            backgroundTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TeamRosterPopupFLViewModel.CloseCommand));
            var background = new BoxView { Color = Color.Transparent };
            background.GestureRecognizers.Add(backgroundTap);

            var closeButton = new Button { Text = "Close" };
            closeButton.SetBinding(Button.CommandProperty, nameof(TeamRosterPopupFLViewModel.CloseCommand));

            // These dotted paths expect the BindingContext to expose a TeamRosterVM object and
            // read its properties. If TeamRosterVM is null, the labels stay empty.
            var teamNameLabel = new Label { FontAttributes = FontAttributes.Bold };
            teamNameLabel.SetBinding(Label.TextProperty, "TeamRosterVM.TeamName");

            var faabLabel = new Label();
            faabLabel.SetBinding(Label.TextProperty, "TeamRosterVM.FAABDollarsRemaining");

            var projectedPointsLabel = new Label();
            projectedPointsLabel.SetBinding(Label.TextProperty, "TeamRosterVM.ProjectedFantasyPoints");

            var projectedRankLabel = new Label();
            projectedRankLabel.SetBinding(Label.TextProperty, "TeamRosterVM.ProjectedWeekRankLabel");

            var averagePointsLabel = new Label();
            averagePointsLabel.SetBinding(Label.TextProperty, "TeamRosterVM.AverageFantasyPointsPerWeek");

            // Each label and its indicator bar follow their own boolean, so the view model must
            // keep ExpandedRosterView and CompactRosterView opposite. If both are true, both
            // states show at once.
            var expandedLabel = new Label { Text = "Expanded" };
            expandedLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(TeamRosterPopupFLViewModel.ExpandedRosterView));

            var compactLabel = new Label { Text = "Compact" };
            compactLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(TeamRosterPopupFLViewModel.CompactRosterView));

            // The tap is attached to the whole toggle stack, so a tap on either label or bar runs
            // the same command with no parameter.
            var viewToggleTap = new TapGestureRecognizer();
            viewToggleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TeamRosterPopupFLViewModel.CompactRostersViewCommand));

            var expandedIndicator = new BoxView { HeightRequest = 2 };
            expandedIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(TeamRosterPopupFLViewModel.ExpandedRosterView));

            var compactIndicator = new BoxView { HeightRequest = 2 };
            compactIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(TeamRosterPopupFLViewModel.CompactRosterView));

            var viewToggle = new StackLayout
            {
                Children = { expandedLabel, compactLabel, expandedIndicator, compactIndicator }
            };
            viewToggle.GestureRecognizers.Add(viewToggleTap);

            // Both list heights come from the view model. Inside a vertical stack within a
            // ScrollView, the lists get no size from their content, so these values set how much
            // room each one takes.
            sflvStartingSlots = new SfListView();
            sflvStartingSlots.SetBinding(SfListView.ItemsSourceProperty, nameof(TeamRosterPopupFLViewModel.Starters));
            sflvStartingSlots.SetBinding(VisualElement.HeightRequestProperty, nameof(TeamRosterPopupFLViewModel.StartingLineupListViewHeight));

            sflvBench = new SfListView();
            sflvBench.SetBinding(SfListView.ItemsSourceProperty, nameof(TeamRosterPopupFLViewModel.Bench));
            sflvBench.SetBinding(VisualElement.HeightRequestProperty, nameof(TeamRosterPopupFLViewModel.BenchListViewHeight));

            var rosterContent = new StackLayout
            {
                Children =
                {
                    closeButton,
                    teamNameLabel,
                    faabLabel,
                    projectedPointsLabel,
                    projectedRankLabel,
                    averagePointsLabel,
                    viewToggle,
                    sflvStartingSlots,
                    sflvBench
                }
            };

            // Neither child is given a row or column, so both sit in the one cell. The scroll view
            // is added last and is drawn above the background.
            return new Grid
            {
                Children =
                {
                    background,
                    new ScrollView { Content = rosterContent }
                }
            };
        }
    }
}
