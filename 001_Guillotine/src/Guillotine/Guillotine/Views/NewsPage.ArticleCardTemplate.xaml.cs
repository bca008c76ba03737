/*
 * Builds the view template for one news article card, created fresh for each item the page's list
 * shows. Each card is a rounded, shadowed panel whose top row shows the article image with a play
 * icon centred over it. Its bottom row shows the headline and a "by author • date" line. Tapping
 * the image or the headline runs the page view model's ShowUrlCommand with the article's uri. The
 * page's view model therefore supplies the command, and each item supplies the displayed values.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

using Guillotine.Shared.Models;

namespace Guillotine.Views
{
    public partial class NewsPage : ContentPage
    {
        /// <summary>
        /// The factory lambda runs once per card the list creates, so every card gets its own
        /// controls and nothing is shared between cards.
        /// </summary>
        private DataTemplate LoadDataTemplate() => new DataTemplate(() =>
        {
            // IsClippedToBounds makes the corner radius also crop the image, which would otherwise
            // draw square corners over the rounded edge.
            var card = new PancakeView
            {
                WidthRequest = 180,
                CornerRadius = new CornerRadius(10, 10, 10, 10),
                Padding = 0,
                IsClippedToBounds = true,
                Shadow = new DropShadow
                {
                    Color = Color.Red,
                    Offset = new Point(0, 10)
                },
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The resource lookups and Color casts fail at card creation if either key is missing
            // or does not hold a Color.
            card.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)Application.Current.Resources["BackgroundColorLight"], (Color)Application.Current.Resources["BackgroundColorDark"]);

            //create content
            var contentGrid = new Grid();
            // Both rows use Auto sizing, so each row is as tall as its content and the 0.4 and 0.6
            // values do not split the height as Star rows would.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.4, GridUnitType.Auto) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.6, GridUnitType.Auto) });

            var newsImageButton = new ImageButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill
            };
            Grid.SetRow(newsImageButton, 0);
            newsImageButton.SetBinding(ImageButton.SourceProperty, new Binding(nameof(TortaFenContentArticle.image)));
            // The source is the page, so the path reads the command from the page's BindingContext
            // rather than from the article bound to the card.
            newsImageButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.ShowUrlCommand", source: this));
            // This binding has no source, so it resolves against the card's own article and passes
            // that article's uri to the command.
            newsImageButton.SetBinding(ImageButton.CommandParameterProperty, new Binding(nameof(TortaFenContentArticle.uri)));

            var videoButton = new ImageButton
            {
                Source = ImageSource.FromFile("fl_icon_VideoPlay.png"),
                HeightRequest = 50,
                WidthRequest = 50,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Sharing row 0 with the image places the icon over it; the order children are added
            // below decides which one draws on top.
            Grid.SetRow(videoButton, 0);

            var infoGrid = new StackLayout
            {
                Spacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(8, 6, 8, 10)
            };
            Grid.SetRow(infoGrid, 1);

            var headlineLabel = new Label
            {
                FontFamily = "SpaceGroteskBold",
                FontSize = 17,
                LineHeight = 0.9
            };
            headlineLabel.SetBinding(Label.TextProperty, new Binding(nameof(TortaFenContentArticle.title)));


            // A Label has no Command property, so a tap recognizer is needed to give the headline
            // the same action as the image.
            var headlineGestureRecognizer = new TapGestureRecognizer();
            headlineGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShowUrlCommand", source: this));
            headlineGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(nameof(TortaFenContentArticle.uri)));
            headlineLabel.GestureRecognizers.Add(headlineGestureRecognizer);

            // Spacing is 0 because the gaps come from the spaces inside the "by " and " • " texts.
            var authorGrid = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var tlLabel1 = new Label
            {
                Text = "by ",
                FontSize = 11
            };
            tlLabel1.SetAppThemeColor(Label.TextColorProperty, (Color)Xamarin.Forms.Application.Current.Resources["SystemGrayLight"], (Color)Xamarin.Forms.Application.Current.Resources["SystemGrayDark"]);
            authorGrid.Children.Add(tlLabel1);
            var authorTL = new Label
            {
                FontSize = 11
            };
            authorTL.SetBinding(Label.TextProperty, new Binding(nameof(TortaFenContentArticle.author)));
            authorTL.SetAppThemeColor(Label.TextColorProperty, (Color)Xamarin.Forms.Application.Current.Resources["SystemGrayLight"], (Color)Xamarin.Forms.Application.Current.Resources["SystemGrayDark"]);
            authorGrid.Children.Add(authorTL);
            var dotTL = new Label
            {
                Text = " • ",
                FontSize = 11
            };
            dotTL.SetAppThemeColor(Label.TextColorProperty, (Color)Xamarin.Forms.Application.Current.Resources["SystemGrayLight"], (Color)Xamarin.Forms.Application.Current.Resources["SystemGrayDark"]);
            authorGrid.Children.Add(dotTL);
            var timeLabel = new Label
            {
                FontSize = 11
            };
            timeLabel.SetAppThemeColor(Label.TextColorProperty, (Color)Xamarin.Forms.Application.Current.Resources["SystemGrayLight"], (Color)Xamarin.Forms.Application.Current.Resources["SystemGrayDark"]);
            authorGrid.Children.Add(timeLabel);
            // The format gives month, day, then four-digit year; .NET replaces '/' with the
            // current culture's date separator.
            timeLabel.SetBinding(Label.TextProperty, new Binding(nameof(TortaFenContentArticle.timestamp), stringFormat: "{0:MM/dd/yyyy}"));


            infoGrid.Children.Add(headlineLabel);
            infoGrid.Children.Add(authorGrid);

            contentGrid.Children.Add(newsImageButton);
            // Added after the image, so the play icon renders above it in the shared cell.
            contentGrid.Children.Add(videoButton);
            contentGrid.Children.Add(infoGrid);

            card.Content = contentGrid;

            return card;
        }
    );
    }
}
