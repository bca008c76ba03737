/*
 * Builds, in code, a two-row grid holding a "MOVE" control for a starting player: a themed frame
 * with an image button and a label, and a thin divider below it. The button click and the label
 * tap both call MoveStartingPlayer_Tapped. All colors come from GetTemplateResource, which checks
 * the page's own resources before the application's. The first row's height and the button's
 * margin come from bindings, not fixed values.
 */
namespace Guillotine.Views
{
	using Guillotine.Shared.Controls;
	using Guillotine.Shared.Models;
	using Guillotine.ViewModels;
	using Syncfusion.DataSource.Extensions;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using Color = Xamarin.Forms.Color;

	public partial class SetLineupPage : ContentPage
	{
		private Grid CreateMoveStartingPlayerView()
		{
			var grid = new Grid
			{
				RowSpacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			var slotRow = new RowDefinition();
			// The row height is read from SlotSummaryViewRowHeight on whatever binding context the
			// grid inherits, so the grid has no fixed height of its own.
			slotRow.SetBinding(RowDefinition.HeightProperty, new Binding("SlotSummaryViewRowHeight"));
			grid.RowDefinitions.Add(slotRow);
			// A fixed 2-unit second row holds the divider that is added last.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

			// Negative left and right margins let the frame reach slightly past the grid's edges.
			var frame = new Frame
			{
				Margin = new Thickness(-5, 0, -2, 0),
				Padding = new Thickness(5, 1, 13, 0),
				CornerRadius = 5,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(frame, 0);
			Grid.SetColumn(frame, 0);
			// Each looked-up resource must hold a Color, because the cast fails for any other
			// type.
			frame.SetOnAppTheme(
				VisualElement.BackgroundColorProperty,
				(Color)this.GetTemplateResource("BackgroundColorDark"),
				(Color)this.GetTemplateResource("BackgroundColorLight"));

			var stack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(stack, 0);

			var moveButton = new ImageButton
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Aspect = Aspect.AspectFit
			};
			Grid.SetRow(moveButton, 0);
			Grid.SetColumn(moveButton, 0);
			moveButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_Sit_Light.png", "fl_icon_Sit_Dark.png");
			// This binding reads from the element named GuillotineSetupLineupPage, so the margin
			// follows that element's BindingContext rather than the grid's context.
			moveButton.SetBinding(
				View.MarginProperty,
				new Binding("BindingContext.RightSwipeMoveTemplateMargin", source: this.FindByName("GuillotineSetupLineupPage")));
			moveButton.Clicked += this.MoveStartingPlayer_Tapped;
			stack.Children.Add(moveButton);

			var moveLabel = new Label
			{
				Text = "MOVE",
				FontSize = 15,
				FontFamily = "SpaceGroteskBold",
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center
			};
			moveLabel.SetOnAppTheme(
				Label.TextColorProperty,
				(Color)this.GetTemplateResource("TextColorDark"),
				(Color)this.GetTemplateResource("TextColorLight"));
			// The label gets its own tap recognizer, so a tap on the text triggers the same move
			// as the image.
			var moveTap = new TapGestureRecognizer();
			moveTap.Tapped += this.MoveStartingPlayer_Tapped;
			moveLabel.GestureRecognizers.Add(moveTap);
			stack.Children.Add(moveLabel);

			frame.Content = stack;
			grid.Children.Add(frame);

			var divider = new BoxView
			{
				Margin = new Thickness(0, 0, 0, 1)
			};
			Grid.SetRow(divider, 1);
			divider.SetOnAppTheme(
				VisualElement.BackgroundColorProperty,
				(Color)this.GetTemplateResource("SystemGray4Light"),
				(Color)this.GetTemplateResource("SystemGray4Dark"));
			grid.Children.Add(divider);

			return grid;
		}

		private object GetTemplateResource(string key)
		{
			// Page resources are checked first, so a page-level key overrides an application-wide
			// key of the same name.
			if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
			{
				return value;
			}

			return Application.Current.Resources[key];
		}
	}
}
