using Guillotine.Shared;
using Guillotine.Shared.Models;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RosteredPlayerRowDetails : ContentView
	{
		/// <summary>
		/// InitializeComponent builds the children declared in the XAML, so any code that uses
		/// named elements has to come after this call.
		/// </summary>
		public RosteredPlayerRowDetails()
		{
			InitializeComponent();
		}

		// Row template for one season of a player's stats (bound to FullPlayerSeasonStats).
		private static DataTemplate CreateSeasonStatsTemplate()
		{
			// The factory lambda runs once for each row the template creates, so every row gets
			// its own grid, labels and divider instead of sharing instances.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					RowSpacing = 0,
					ColumnSpacing = 0
				};

				// Ten columns: fixed 38-wide cells hold the season, the third stat and fantasy
				// points, and the star columns split the remaining width equally. Column 4 is a
				// 5-wide empty gap between the first three stats and the rest.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 38 });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 38 });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 5 });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 38 });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				// Row 0 holds the text, and the 5-high row 1 holds only the divider.
				grid.RowDefinitions.Add(new RowDefinition { Height = 18 });
				grid.RowDefinitions.Add(new RowDefinition { Height = 5 });

				var seasonLabel = CreateStatsLabel("NFLSeason", 0);
				// Only the season label gets the gray theme colors; the stat labels keep the
				// default text color.
				seasonLabel.SetAppThemeColor(Label.TextColorProperty, GetThemeColor("SystemGrayLight"), GetThemeColor("SystemGrayDark"));
				grid.Children.Add(seasonLabel);

				grid.Children.Add(CreateStatsLabel("StatsColumn1Value", 1));
				grid.Children.Add(CreateStatsLabel("StatsColumn2Value", 2));
				grid.Children.Add(CreateStatsLabel("StatsColumn3Value", 3));
				grid.Children.Add(CreateStatsLabel("StatsColumn4Value", 5));
				grid.Children.Add(CreateStatsLabel("StatsColumn5Value", 6));
				grid.Children.Add(CreateStatsLabel("StatsColumn6Value", 7));
				grid.Children.Add(CreateStatsLabel("FantasyPoints", 8));
				grid.Children.Add(CreateStatsLabel("SeasonPositionRank", 9));

				var divider = new BoxView
				{
					Margin = new Thickness(0, 2, 0, 2),
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetRow(divider, 1);
				// Spanning all 10 columns draws the divider under the whole row.
				Grid.SetColumnSpan(divider, 10);
				divider.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetThemeColor("SystemGrayLight"), GetThemeColor("SystemGrayDark"));
				grid.Children.Add(divider);

				return grid;
			});
		}

		/// <summary>
		/// Each label goes in row 0 and binds its text to the given property of the row's binding
		/// context.
		/// </summary>
		private static Label CreateStatsLabel(string path, int column)
		{
			var label = new Label
			{
				FontSize = 12,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(label, 0);
			Grid.SetColumn(label, column);
			label.SetBinding(Label.TextProperty, path);
			return label;
		}

		private static Color GetThemeColor(string key)
		{
			// The cast assumes the key exists in the application resources and holds a Color.
			return (Color)Application.Current.Resources[key];
		}
	}
}
