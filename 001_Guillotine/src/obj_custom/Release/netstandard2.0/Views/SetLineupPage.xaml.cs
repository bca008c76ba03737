/*
 * Builds in code the list cell that shows one bench player on the lineup page, and looks up theme
 * colors for it. The grid's first row holds a summary slot column and a player column. Its second
 * row is a one-unit divider, and its auto-height third row has nothing placed in it. Standard and
 * compact versions of the slot and player row share the same grid positions, and the item's
 * ShowStandardSummaryStatsSection and ShowCompactSummaryStatsSection flags decide which version
 * shows. Command bindings start from the page itself, so taps reach the page's view model rather
 * than the row item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;
using Guillotine.Shared.Models;
using Guillotine.Controls;

namespace Guillotine.Views
{
	public partial class SetLineupPage : ContentPage
	{
		/// <summary>
		/// Each call returns a new ViewCell. Bindings without a source resolve against the row item
		/// that the list sets as the cell's BindingContext.
		/// </summary>
		ViewCell CreateBenchPlayerCell ()
		{
			var grid = new Grid {
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowSpacing = 0,
				Padding = new Thickness (0, 0, 0, 0)
			};

			// The summary row height and, further down, the summary column width are bound to item
			// properties, so each item sizes its own slot.
			var summaryRow = new RowDefinition ();
			summaryRow.SetBinding (RowDefinition.HeightProperty, "SlotSummaryViewRowHeight");
			grid.RowDefinitions.Add (summaryRow);
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

			var summaryColumn = new ColumnDefinition ();
			summaryColumn.SetBinding (ColumnDefinition.WidthProperty, "SlotSummaryViewColumnWidth");
			grid.ColumnDefinitions.Add (summaryColumn);
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			// The left margin of -10 pulls the slot frame past the grid's left edge.
			var standardSlotFrame = new Frame {
				Margin = new Thickness (-10, 0, 0, 0),
				CornerRadius = 5f,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			standardSlotFrame.SetBinding (VisualElement.IsVisibleProperty, "ShowStandardSummaryStatsSection");
			standardSlotFrame.SetAppThemeColor (VisualElement.BackgroundColorProperty, LookupColor ("SystemGrayLight"), LookupColor ("SystemGrayDark"));
			var slotTap = new TapGestureRecognizer ();
			// With source: this, the path starts at the page, so BindingContext here means the
			// page's view model, while the parameter on the next line comes from the row item.
			slotTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.CompleteActionForBenchPlayerCommand", source: this));
			slotTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, "LineupRowIdentifier");
			standardSlotFrame.GestureRecognizers.Add (slotTap);
			// Children added later to the same cell draw on top, so the BN label and lock icon are
			// added after this frame to appear above it.
			Grid.SetRow (standardSlotFrame, 0);
			Grid.SetColumn (standardSlotFrame, 0);
			grid.Children.Add (standardSlotFrame);

			var benchLabel = new Label {
				Text = "BN",
				FontFamily = "SpaceGroteskBold",
				FontAttributes = FontAttributes.Bold,
				Margin = new Thickness (1, 0, 0, 0),
				TextColor = Color.White,
				FontSize = 15,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center
			};
			benchLabel.SetBinding (VisualElement.IsVisibleProperty, "ShowStandardSummaryStatsSection");
			Grid.SetRow (benchLabel, 0);
			Grid.SetColumn (benchLabel, 0);
			grid.Children.Add (benchLabel);

			var playerRow = new RosteredPlayerRow ();
			playerRow.SetBinding (VisualElement.IsVisibleProperty, "ShowStandardSummaryStatsSection");
			playerRow.SetValue (RosteredPlayerRow.FilledProperty, true);
			playerRow.SetBinding (RosteredPlayerRow.LineupRowIdentifierProperty, "LineupRowIdentifier");
			// The "." path binds the whole row item as the player.
			playerRow.SetBinding (RosteredPlayerRow.PlayerProperty, ".");
			playerRow.SetBinding (RosteredPlayerRow.TapRowCommandProperty, new Binding ("BindingContext.CompleteActionForBenchPlayerCommand", source: this));
			playerRow.SetBinding (RosteredPlayerRow.ShowPlayerCardCommandProperty, new Binding ("BindingContext.PlayerCardCommand", source: this));
			Grid.SetRow (playerRow, 0);
			Grid.SetColumn (playerRow, 1);
			grid.Children.Add (playerRow);

			// Unlike the standard frame, this frame gets no tap recognizer, so in compact mode the
			// bench command is reached only through the compact row's TapRowCommand.
			var compactSlotFrame = new Frame {
				Margin = new Thickness (-10, 0, 0, 0),
				CornerRadius = 5f,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			compactSlotFrame.SetBinding (VisualElement.IsVisibleProperty, "ShowCompactSummaryStatsSection");
			compactSlotFrame.SetAppThemeColor (VisualElement.BackgroundColorProperty, LookupColor ("SystemGrayLight"), LookupColor ("SystemGrayDark"));
			Grid.SetRow (compactSlotFrame, 0);
			Grid.SetColumn (compactSlotFrame, 0);
			grid.Children.Add (compactSlotFrame);

			var compactPlayerRow = new RosteredPlayerRowCompact ();
			compactPlayerRow.SetBinding (VisualElement.IsVisibleProperty, "ShowCompactSummaryStatsSection");
			compactPlayerRow.SetValue (RosteredPlayerRowCompact.FilledProperty, true);
			compactPlayerRow.SetBinding (RosteredPlayerRowCompact.LineupRowIdentifierProperty, "LineupRowIdentifier");
			compactPlayerRow.SetBinding (RosteredPlayerRowCompact.PlayerProperty, ".");
			compactPlayerRow.SetBinding (RosteredPlayerRowCompact.TapRowCommandProperty, new Binding ("BindingContext.CompleteActionForBenchPlayerCommand", source: this));
			compactPlayerRow.SetBinding (RosteredPlayerRowCompact.ShowPlayerCardCommandProperty, new Binding ("BindingContext.PlayerCardCommand", source: this));
			Grid.SetRow (compactPlayerRow, 0);
			Grid.SetColumn (compactPlayerRow, 1);
			grid.Children.Add (compactPlayerRow);

			var lockIcon = new Image {
				Source = "padlock_white.png",
				BackgroundColor = Color.Transparent,
				HeightRequest = 13,
				WidthRequest = 13,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness (0, 4, 2, 0)
			};
			// The lock icon ignores both layout flags and appears in the slot's top-right corner
			// whenever Locked is true, in either mode.
			lockIcon.SetBinding (VisualElement.IsVisibleProperty, "Locked");
			Grid.SetRow (lockIcon, 0);
			Grid.SetColumn (lockIcon, 0);
			grid.Children.Add (lockIcon);

			var divider = new BoxView {
				HeightRequest = 1
			};
			divider.SetAppThemeColor (VisualElement.BackgroundColorProperty, LookupColor ("SystemGray4Light"), LookupColor ("SystemGray4Dark"));
			Grid.SetRow (divider, 1);
			// Spanning both columns makes the divider cover the cell's full width.
			Grid.SetColumnSpan (divider, 2);
			grid.Children.Add (divider);

			return new ViewCell {
				View = grid
			};
		}

		/// <summary>
		/// The page's own Resources are checked first, then the application's. The value is cast to
		/// Color, so the stored entry must be a Color.
		/// </summary>
		Color LookupColor (string key)
		{
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return (Color)value;
			return (Color)Application.Current.Resources[key];
		}
	}
}
