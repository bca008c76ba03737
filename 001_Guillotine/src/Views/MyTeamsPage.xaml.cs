/*
 * Builds, in code, a two-row grid for one withdrawal request. The top row is a 40-unit header
 * holding a bound label, an info image button and a "Resend Email" button, and under it sits a
 * one-unit, padding-free frame. Item values such as AccountTranID bind through the grid's
 * inherited binding context. The two commands bind to the page's own BindingContext, so the page's
 * view model must expose them.
 */
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class MyTeamsPage : ContentPage
    {
        /// <summary>
        /// Returns the Grid typed as object.
        /// </summary>
        private object LoadWithdrawalRequestTemplate()
        {
            Grid grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            Grid headerGrid = new Grid
            {
                ColumnSpacing = 0.0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The star column takes whatever width the fixed 125-unit button column leaves; on a
            // 400-unit row the label stack gets 275.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(125) });

            StackLayout labelStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0.0,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(labelStack, 0);

            Label label = new Label
            {
                FontSize = 14,
                Padding = new Thickness(5.0, 0.0, 0.0, 0.0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            label.SetBinding(Label.TextProperty, "WithdrawalLabelForMyTeams");
            labelStack.Children.Add(label);

            ImageButton imageButton = new ImageButton
            {
                Source = ImageSource.FromFile("info_icon.gif"),
                WidthRequest = 20.0,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(6.0, 5.0, 0.0, 3.0)
            };
            // Setting source to this resolves the path against the page instead of the item. The
            // command therefore comes from the page's view model, while the parameter on the next
            // line still comes from the item.
            imageButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.ShowWithdrawalRequestStatusInfoCommand", source: this));
            imageButton.SetBinding(ImageButton.CommandParameterProperty, "AccountTranID");
            labelStack.Children.Add(imageButton);
            headerGrid.Children.Add(labelStack);

            Button button = new Button
            {
                Text = "Resend Email"
            };
            Grid.SetColumn(button, 1);
            button.SetBinding(Button.CommandProperty, new Binding("BindingContext.ResendWithdrawalRequestConfirmationEmailCommand", source: this));
            button.SetBinding(Button.CommandParameterProperty, "AccountTranID");
            // When the item's flag is false the button is hidden, but its column keeps its fixed
            // 125-unit width.
            button.SetBinding(VisualElement.IsVisibleProperty, "ShowResendConfirmationEmailButton");
            object style;
            // Page resources are checked first and application resources only on a miss. If
            // neither has the key, style stays null and the button keeps its default look.
            if (!Resources.TryGetValue("GreenOutlineButton", out style) && Application.Current != null)
            {
                Application.Current.Resources.TryGetValue("GreenOutlineButton", out style);
            }
            // The as cast also gives null if the resource exists but is not a Style.
            button.Style = style as Style;
            button.Padding = new Thickness(8.0, 3.0, 8.0, 3.0);
            button.Margin = new Thickness(0.0, 3.0, 8.0, 0.0);
            button.HorizontalOptions = LayoutOptions.End;
            button.VerticalOptions = LayoutOptions.Center;
            headerGrid.Children.Add(button);
            grid.Children.Add(headerGrid);

            Frame frame = new Frame
            {
                Padding = new Thickness(0.0, 0.0, 0.0, 0.0)
            };
            // Row 1 is only one unit high, so this frame shows as a thin strip under the header.
            Grid.SetRow(frame, 1);
            grid.Children.Add(frame);

            return grid;
        }
    }
}
