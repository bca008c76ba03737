/*
 * Builds, in code, the list cell shown for each roster slot in the draft room. The cell is a grid
 * whose first row holds a colored slot badge beside the rostered player row, and whose second row
 * is a 1-unit divider across both columns. Every visual takes its data from bindings to the bound
 * item's properties.
 */
namespace Guillotine.Views
{
    using Guillotine.Controls;
    using Xamarin.Forms;

	public partial class DraftRoomPage : ContentPage
	{
		private sealed class RosterSlotTemplate
		{
			/// <summary>
			/// Returns a new ViewCell on each call, so each list item gets its own set of views.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();

				var grid = new Grid
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					RowSpacing = 0.0,
					Padding = new Thickness(0.0, 0.0, 0.0, 0.0),
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(88) },
						new RowDefinition { Height = new GridLength(1) },
						new RowDefinition { Height = GridLength.Auto }
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(35) },
						new ColumnDefinition { Width = GridLength.Star }
					}
				};

				// The negative left margin pulls the badge 10 units past the left edge of its
				// 35-unit column.
				var slotFrame = new Frame
				{
					Margin = new Thickness(-10.0, 0.0, 0.0, 0.0),
					CornerRadius = 5,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetRow(slotFrame, 0);
				Grid.SetColumn(slotFrame, 0);
				slotFrame.SetBinding(VisualElement.BackgroundColorProperty, "SlotPositionColor");
				grid.Children.Add(slotFrame);

				// The label sits in the same grid cell as the frame and is added after it, so it
				// draws on top of the badge.
				var slotLabel = new Label
				{
					FontFamily = "SpaceGroteskBold",
					FontAttributes = FontAttributes.Bold,
					TextColor = Color.White,
					FontSize = 15,
					HorizontalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(1.0, 0.0, 0.0, 0.0)
				};
				Grid.SetRow(slotLabel, 0);
				Grid.SetColumn(slotLabel, 0);
				slotLabel.SetBinding(Label.TextProperty, "SlotLabelForApp");
				grid.Children.Add(slotLabel);

				var playerRow = new RosteredPlayerRow();
				Grid.SetRow(playerRow, 0);
				Grid.SetColumn(playerRow, 1);
				playerRow.SetBinding(RosteredPlayerRow.FilledProperty, "SlotFilled");
				// This is set as a fixed true value rather than bound, so every row built here is
				// in draft-room mode.
				playerRow.SetValue(RosteredPlayerRow.DraftRoomViewProperty, true);
				playerRow.SetBinding(RosteredPlayerRow.PlayerProperty, "Player");
				grid.Children.Add(playerRow);

				var separator = new BoxView
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetRow(separator, 1);
				Grid.SetColumnSpan(separator, 2);
				// The divider switches between the light and dark colors with the app theme.
				separator.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetColorResource("SystemGray4Light"), GetColorResource("SystemGray4Dark"));
				grid.Children.Add(separator);

				cell.View = grid;
				return cell;
			}

			/// <summary>
			/// Falls back to Color.Default when there is no current application, the key is absent,
			/// or the stored value is not a Color.
			/// </summary>
			private static Color GetColorResource(string key)
			{
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object value) && value is Color color)
					return color;
				return Color.Default;
			}
		}
	}
}
