/*
 * Builds in code a row template: a two-row grid with a themed frame holding a "MOVE" image button
 * and label on top, and a thin separator line below. The button's click and the label's tap both
 * go to StartBenchPlayer_Tapped, so either starts the same action. The top row's height is bound
 * to the item's own binding context. The button's margin is bound to the BindingContext of the
 * element named GuillotineSetupLineupPage. Colors and the icon switch with the app's light or dark
 * theme.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPicker.XForms;
using Syncfusion.DataSource.Extensions;
using Guillotine.Controls;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;

namespace Guillotine.Views
{
    public partial class SetLineupPage : ContentPage
    {
        DataTemplate LoadDataTemplate()
        {
            // The factory runs for each item the template creates, so every row gets its own grid,
            // handlers and bindings.
            return new DataTemplate(() =>
            {
                var slotSummaryRow = new RowDefinition();
                // The bound height lets each item's SlotSummaryViewRowHeight size the top row
                // instead of a fixed value.
                slotSummaryRow.SetBinding(RowDefinition.HeightProperty, "SlotSummaryViewRowHeight");

                var slotGrid = new Grid
                {
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
                    {
                        slotSummaryRow,
                        new RowDefinition { Height = new GridLength(2) }
                    }
                };

                var slotFrame = new Frame
                {
                    CornerRadius = 5,
                    Margin = new Thickness(-5, 0, -2, 0),
                    Padding = new Thickness(5, 1, 13, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand

                };
                Grid.SetRow(slotFrame, 0);
                Grid.SetColumn(slotFrame, 0);
                // SetOnAppTheme takes the light-theme value first and the dark-theme value second.
                slotFrame.SetOnAppTheme<Color>(VisualElement.BackgroundColorProperty, (Color)Application.Current.Resources["BackgroundColorDark"], (Color)Application.Current.Resources["BackgroundColorLight"]);

                var playButtonStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Grid.SetRow(playButtonStack, 0);

                var playButton = new ImageButton
                {
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                    
                };
                Grid.SetRow(playButton, 0);
                Grid.SetColumn(playButton, 0);
                playButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_Start_Light.png", "fl_icon_Start_Dark.png");
                // The source is looked up by name when the template runs, so this margin comes
                // from that element's BindingContext rather than from the row's item.
                playButton.SetBinding(View.MarginProperty, new Binding("BindingContext.RightSwipeMoveTemplateMargin", source: this.FindByName<Element>("GuillotineSetupLineupPage")));

                // The handler also receives TapGestureRecognizer taps, so it must accept either
                // sender.
                playButton.Clicked += StartBenchPlayer_Tapped;
                playButtonStack.Children.Add(playButton);

                var playLabel = new Label
                {
                    Text = "MOVE",
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("15"),
                    FontFamily = "SpaceGroteskBold",
                    FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                    VerticalOptions = LayoutOptions.Center
                };
                playLabel.SetOnAppTheme<Color>(Label.TextColorProperty, (Color)Application.Current.Resources["TextColorDark"], (Color)Application.Current.Resources["TextColorLight"]);

                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += StartBenchPlayer_Tapped;
                playLabel.GestureRecognizers.Add(tapGestureRecognizer);
                playButtonStack.Children.Add(playLabel);

                slotFrame.Content = playButtonStack;                
                slotGrid.Children.Add(slotFrame);

                var slotFrameSeparator = new BoxView
                {
                    Margin = new Thickness(0,0,0,1)
                };
                // With a 1-unit bottom margin inside the 2-unit row, the visible line is 1 unit
                // tall.
                Grid.SetRow(slotFrameSeparator, 1);
                slotFrameSeparator.SetOnAppTheme<Color>(VisualElement.BackgroundColorProperty, (Color)Application.Current.Resources["SystemGray4Light"], (Color)Application.Current.Resources["SystemGray4Dark"]);

                slotGrid.Children.Add(slotFrameSeparator);

                return slotGrid;
            });
        }
    }
}
