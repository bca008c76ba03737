/*
 * Builds the row template for a team scoreboard list. A static factory returns a DataTemplate
 * whose lambda builds a fresh ViewCell each time the list needs a row. Every control binds by
 * property name to a PlayerScoreVM, so each path resolves against whatever object the list sets as
 * the cell's BindingContext. The row is a single-row, five-column grid holding a starting-slot
 * badge, a position badge, the team logo, a stacked details column, and the points total at the
 * right edge.
 */
using Guillotine;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class TeamScoreboardPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        private static DataTemplate CreatePlayerScoreTemplate()
        {
            // The lambda runs once per created cell, so each row owns its own controls; building
            // them outside it would try to give the same views several parents.
            return new DataTemplate(() =>
            {
                // Zero padding lets the bound background colour sit tightly around the label text,
                // forming a coloured badge, and turning off the shadow keeps the badge flat.
                var slotFrame = new Frame
                {
                    Padding = 0,
                    HasShadow = false
                };
                slotFrame.SetBinding(VisualElement.BackgroundColorProperty, nameof(PlayerScoreVM.StartingSlotColor));

                var slotLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                slotLabel.SetBinding(Label.TextProperty, nameof(PlayerScoreVM.StartingSlot));
                slotFrame.Content = slotLabel;

                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold
                };
                nameLabel.SetBinding(Label.TextProperty, nameof(PlayerScoreVM.FirstInitialAndLastNameAndNFLTeam));

                var positionFrame = new Frame
                {
                    Padding = 0,
                    HasShadow = false
                };
                positionFrame.SetBinding(VisualElement.BackgroundColorProperty, nameof(PlayerScoreVM.PositionColor));

                var positionLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                positionLabel.SetBinding(Label.TextProperty, nameof(PlayerScoreVM.Position));
                positionFrame.Content = positionLabel;

                var teamLogo = new Image
                {
                    Aspect = Aspect.AspectFit
                };
                teamLogo.SetBinding(Image.SourceProperty, nameof(PlayerScoreVM.TeamLogoSourceFilename));

                // FormattedText is bound rather than Text so the view model can supply spans with
                // mixed styling inside one label.
                var scoringLabel = new Label();
                scoringLabel.SetBinding(Label.FormattedTextProperty, nameof(PlayerScoreVM.FormattedPlayerScoring));

                var additionalScoringLabel = new Label();
                additionalScoringLabel.SetBinding(Label.FormattedTextProperty, nameof(PlayerScoreVM.FormattedAdditionalPlayerScoring));

                var statsView = new ContentView();
                statsView.SetBinding(ContentView.ContentProperty, nameof(PlayerScoreVM.GeneratePlayerStatsView));

                var pointsLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                pointsLabel.SetBinding(Label.TextProperty, nameof(PlayerScoreVM.Points));

                // Zero spacing stacks the name, the two scoring lines and the stats view with no
                // gaps between them.
                var detailsLayout = new StackLayout
                {
                    Spacing = 0,
                    Children =
                    {
                        nameLabel,
                        scoringLabel,
                        additionalScoringLabel,
                        statsView
                    }
                };

                // Only the fourth column is Star, so the details get whatever width the four Auto
                // columns leave, and the points stay pinned at the right edge.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                // Add(view, column, row) puts every child in row 0, one per column, in the same
                // order as the column definitions above.
                grid.Children.Add(slotFrame, 0, 0);
                grid.Children.Add(positionFrame, 1, 0);
                grid.Children.Add(teamLogo, 2, 0);
                grid.Children.Add(detailsLayout, 3, 0);
                grid.Children.Add(pointsLabel, 4, 0);

                // Wrapping the grid in a ViewCell gives the list a cell object to use as each row.
                return new ViewCell { View = grid };
            });
        }
    }

}
