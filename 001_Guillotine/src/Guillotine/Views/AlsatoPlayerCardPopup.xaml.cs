/*
 * Builds, in code, a rounded and shadowed card for one article, with a two-row grid of media above
 * text. Every data binding path inside the card is resolved against the card's own BindingContext,
 * taken from the article model's members by nameof. The command bindings instead point at the
 * popup itself. This lets the image, the play overlay and the title all call the popup's
 * ShowUrlCommand with the article's uri. Background and byline colours come from resources and
 * switch with the app's light or dark theme.
 */
using FFImageLoading.Forms;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class PlayerCardPopup : PopupPage
    {
        /// <summary>
        /// The caller must give the returned view an article-like BindingContext; otherwise the
        /// image, title, author, date and uri bindings find nothing. The card is returned typed as
        /// object.
        /// </summary>
        private object CreateArticleCard()
        {
            var card = new PancakeView
            {
                WidthRequest = 180d,
                CornerRadius = new CornerRadius(10, 10, 10, 10),
                Padding = new Thickness(0d, 0d, 0d, 0d),
                IsClippedToBounds = true,
                Shadow = new DropShadow { Color = new Color(1d, 0d, 0d, 1d), Offset = new Point(0, 10) },
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The light or dark resource is chosen from the current app theme.
            card.SetOnAppTheme(VisualElement.BackgroundColorProperty,
                FindResource("BackgroundColorLight"),
                FindResource("BackgroundColorDark"));

            var grid = new Grid();
            // Both rows are Auto, so the media row takes the image's height and the text row sizes
            // to the title and byline.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var imageButton = new ImageButton
            {
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(imageButton, 0);
            imageButton.SetBinding(ImageButton.SourceProperty, nameof(TortaFenContentArticle.image));
            // The source here is the popup, not the article, so the command is looked up on the
            // popup's BindingContext. The parameter binding on the next line still reads the
            // article's uri.
            imageButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.ShowUrlCommand", source: this));
            imageButton.SetBinding(ImageButton.CommandParameterProperty, nameof(TortaFenContentArticle.uri));
            grid.Children.Add(imageButton);

            var playButton = new ImageButton
            {
                Source = "fl_icon_VideoPlay.png",
                HeightRequest = 50d,
                WidthRequest = 50d,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // It shares row 0 with the image and is added after it, so it sits centred on top at
            // 50 by 50. It binds the same command and parameter as the image.
            Grid.SetRow(playButton, 0);
            playButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.ShowUrlCommand", source: this));
            playButton.SetBinding(ImageButton.CommandParameterProperty, nameof(TortaFenContentArticle.uri));
            grid.Children.Add(playButton);

            var details = new StackLayout
            {
                Spacing = 2d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(8d, 6d, 8d, 10d)
            };
            Grid.SetRow(details, 1);

            var titleLabel = new Label
            {
                FontFamily = "SpaceGroteskBold",
                FontSize = 17d,
                LineHeight = 0.9
            };
            titleLabel.SetBinding(Label.TextProperty, nameof(TortaFenContentArticle.title));
            // The title gets the same command and uri as the image and play buttons, so all three
            // targets open one link.
            var titleTap = new TapGestureRecognizer();
            titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShowUrlCommand", source: this));
            titleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(TortaFenContentArticle.uri));
            titleLabel.GestureRecognizers.Add(titleTap);
            details.Children.Add(titleLabel);

            var byline = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // A local factory gives the four byline pieces the same 11-point size and
            // theme-dependent gray.
            Label CreateBylineLabel()
            {
                var label = new Label { FontSize = 11d };
                label.SetOnAppTheme(Label.TextColorProperty,
                    FindResource("SystemGrayLight"),
                    FindResource("SystemGrayDark"));
                return label;
            }

            var byLabel = CreateBylineLabel();
            byLabel.Text = "by ";
            byline.Children.Add(byLabel);

            var authorLabel = CreateBylineLabel();
            authorLabel.SetBinding(Label.TextProperty, nameof(TortaFenContentArticle.author));
            byline.Children.Add(authorLabel);

            var separatorLabel = CreateBylineLabel();
            separatorLabel.Text = " • ";
            byline.Children.Add(separatorLabel);

            var dateLabel = CreateBylineLabel();
            // The format renders the timestamp as a two-digit month, two-digit day and four-digit
            // year.
            dateLabel.SetBinding(Label.TextProperty, new Binding(nameof(TortaFenContentArticle.timestamp), stringFormat: "{0:MM/dd/yyyy}"));
            byline.Children.Add(dateLabel);

            details.Children.Add(byline);
            // The details stack goes into row 1, below the media row.
            grid.Children.Add(details);

            card.Content = grid;
            return card;
        }
    }
}
