/*
 * Builds the row template for a standings list: each row is a one-row grid with five columns bound
 * to the item's properties, then a 1-unit divider line. Styles and colors come from FindResource,
 * which looks in the page's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
	public partial class LeagueStandingsZombiePage : ContentPage
	{
		#region Templates
		/// <summary>
		/// The factory lambda runs once per created row, so each item gets its own labels, and
		/// bindings resolve against that item as binding context.
		/// </summary>
		private DataTemplate CreateHumanTeamStandingsTemplate()
		{
			return new DataTemplate(() =>
			{
				var itemLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand
				};

				var grid = new Grid
				{
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.Start
				};
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(26) });
				// The star column takes whatever width remains after the fixed columns, 65 + 60 +
				// 70 + 50 = 245 units.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

				var teamNameLabel = new Label
				{
					Style = (Style)FindResource("TeamLink"),
					TextColor = (Color)FindResource("Gray3")
				};
				teamNameLabel.SetBinding(Label.TextProperty, "TeamName");
				grid.Children.Add(teamNameLabel, 0, 0);

				var averagePointsLabel = new Label
				{
					Style = (Style)FindResource("TableData")
				};
				// F2 keeps two decimals, so 12.345 shows as "12.35".
				averagePointsLabel.SetBinding(Label.TextProperty, new Binding("AveragePointsPerWeek", stringFormat: "{0:F2}"));
				grid.Children.Add(averagePointsLabel, 1, 0);

				var faabFundsLabel = new Label
				{
					Style = (Style)FindResource("TableData")
				};
				// C0 formats as currency with no decimals, so 100 shows as "$100" under an en-US
				// culture.
				faabFundsLabel.SetBinding(Label.TextProperty, new Binding("FAABFundsAvailable", stringFormat: "{0:C0}"));
				grid.Children.Add(faabFundsLabel, 2, 0);

				var humansInfectedLabel = new Label
				{
					Style = (Style)FindResource("TableData")
				};
				humansInfectedLabel.SetBinding(Label.TextProperty, "HumansInfected");
				grid.Children.Add(humansInfectedLabel, 3, 0);

				var winsLabel = new Label
				{
					Style = (Style)FindResource("TableData")
				};
				winsLabel.SetBinding(Label.TextProperty, "Wins");
				grid.Children.Add(winsLabel, 4, 0);

				itemLayout.Children.Add(grid);

				var divider = new BoxView
				{
					Margin = new Thickness(0, 0, 0, 0),
					BackgroundColor = (Color)FindResource("Gray7"),
					HeightRequest = 1
				};
				itemLayout.Children.Add(divider);

				return itemLayout;
			});
		}

		private object FindResource(string key)
		{
			// A key in the page's dictionary overrides the application-wide one; if neither has
			// the key, the application indexer throws.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;

			return Application.Current.Resources[key];
		}
		#endregion
	}
}
