/*
 * Builds the data template for one article in the player card popup: a wide image, a bold title,
 * the author and a timestamp, stacked vertically. Tapping the image or the title opens the
 * article's uri in the system browser.
 */
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Extensions;
using Guillotine.Shared.Models;


namespace Guillotine.Views
{
    public partial class PlayerCardPopup : PopupPage
    {
        /// <summary>
        /// Static factory, so each call returns a new template. The lambda runs once for each
        /// displayed item and creates fresh views bound to that item.
        /// </summary>
        private static DataTemplate CreateArticleTemplate()
        {
            return new DataTemplate(() =>
            {
                var articleImage = new Image { Aspect = Aspect.AspectFill, HeightRequest = 180 };
                articleImage.SetBinding(Image.SourceProperty, nameof(TortaFenContentArticle.image));

                var imageTap = new TapGestureRecognizer();
                // The tap passes the bound uri as the parameter. OpenAsync is not awaited, so the
                // tap handler returns without waiting for the browser to open.
                imageTap.Command = new Command(p => Browser.OpenAsync(p.ToString()));
                imageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(TortaFenContentArticle.uri));
                articleImage.GestureRecognizers.Add(imageTap);

                var titleLabel = new Label { FontAttributes = FontAttributes.Bold };
                titleLabel.SetBinding(Label.TextProperty, nameof(TortaFenContentArticle.title));

                // The title gets its own recognizer with the same command and uri binding, so both
                // parts open the same link.
                var titleTap = new TapGestureRecognizer();
                titleTap.Command = new Command(p => Browser.OpenAsync(p.ToString()));
                titleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(TortaFenContentArticle.uri));
                titleLabel.GestureRecognizers.Add(titleTap);

                var authorLabel = new Label();
                authorLabel.SetBinding(Label.TextProperty, nameof(TortaFenContentArticle.author));

                var timestampLabel = new Label();
                // "g" formats the value as a short date plus short time in the current culture.
                timestampLabel.SetBinding(Label.TextProperty, nameof(TortaFenContentArticle.timestamp), stringFormat: "{0:g}");

                // Children appear top to bottom in the order listed here.
                return new StackLayout
                {
                    Children =
                    {
                        articleImage,
                        titleLabel,
                        authorLabel,
                        timestampLabel
                    }
                };
            });
        }
    }
}
