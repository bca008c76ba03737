/*
 * Builds in code one list row for a team: a two-column grid whose left column stacks the league
 * and team names and whose right column holds a "View Corpse" button, with a thin separator in a
 * second row. Labels and button bind their text and parameters to the row's item, but their
 * commands to the page's own BindingContext, so taps reach the page-level view model carrying the
 * tapped item.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class MyTeamsPage : ContentPage
    {
        /// <summary>
        /// Each call returns a new ViewCell whose relative bindings resolve against whatever item
        /// becomes its BindingContext.
        /// </summary>
        private ViewCell CreateMyTeamCell()
        {
            var grid = new Grid
            {
                Margin = new Thickness(0, 1, 0, 1),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The star column takes whatever width the fixed 120-unit button column leaves; on a
            // 400-wide cell the names get 280.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            // The 5-unit second row exists only to hold the separator.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });

            var nameStack = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(nameStack, 0);

            var leagueLabel = new Label
            {
                FontFamily = "InterRegular",
                FontSize = 12,
                VerticalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(10, 10, 10, 0)
            };
            leagueLabel.SetBinding(Label.TextProperty, "LeagueName");
            var leagueTap = new TapGestureRecognizer();
            // Binding with source this reads the command from the page's BindingContext rather
            // than the row item, while "." passes the row item itself as the parameter.
            leagueTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.LeagueOrTeamNameTappedCommand", source: this));
            leagueTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            leagueLabel.GestureRecognizers.Add(leagueTap);
            nameStack.Children.Add(leagueLabel);

            var teamLabel = new Label
            {
                FontSize = 14,
                FontFamily = "InterSemiBold",
                VerticalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            teamLabel.SetBinding(Label.TextProperty, "TeamName");
            // Locally set FontSize and FontFamily outrank any setters for those properties in the
            // bound style.
            teamLabel.SetBinding(VisualElement.StyleProperty, "ChoppedStyle");
            // The league label has only a top margin and the team label only a bottom one, so the
            // two read as one padded block.
            teamLabel.Margin = new Thickness(10, 0, 10, 10);
            var teamTap = new TapGestureRecognizer();
            // Both labels share one command, so tapping either name is handled the same way.
            teamTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.LeagueOrTeamNameTappedCommand", source: this));
            teamTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            teamLabel.GestureRecognizers.Add(teamTap);
            nameStack.Children.Add(teamLabel);

            grid.Children.Add(nameStack);

            var buttonStack = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center
            };
            // The button fills the 120-unit column less its 10-unit right margin.
            Grid.SetColumn(buttonStack, 1);

            var viewCorpseButton = new Button
            {
                Text = "View Corpse",
                Style = (Style)FindResource("RedOutlineButton"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            viewCorpseButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.ViewCorpseCommand", source: this));
            viewCorpseButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            buttonStack.Children.Add(viewCorpseButton);

            grid.Children.Add(buttonStack);

            var separator = new BoxView
            {
                BackgroundColor = (Color)FindResource("SeparatorNavy"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 2, 0, 2)
            };
            // With a 2-unit margin above and below inside the 5-unit row, about 1 unit of line
            // stays visible across both columns.
            Grid.SetRow(separator, 1);
            Grid.SetColumnSpan(separator, 2);
            grid.Children.Add(separator);

            return new ViewCell { View = grid };
        }
    }
}
