/*
 * Builds part of a popup page that shows a player card. A code-built DataTemplate renders each
 * article as a rounded card with an image, a title and a byline, and a tap handler closes the
 * popup. Item fields bind by name (image, uri, title, author, timestamp). Taps on the image or
 * title run ShowUrlCommand from the page's own BindingContext, passing the item's uri. Theme
 * colors come from GetColorResource, which prefers page resources over application ones, and the
 * animation overrides only forward to the base class.
 */
using System;
using System.Linq;

using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using Guillotine.Shared.Models;
using Xamarin.Essentials;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;

namespace Guillotine.Views
{
    public partial class PlayerCardPopup : PopupPage
    {

        private async void Container_Tapped(object sender, EventArgs e)
        {
            // This clears every popup through the global PopupNavigation when the page navigation
            // stack holds fewer than two pages and this is the only popup. For example, one page
            // with one popup takes the first branch, while two pages or a second stacked popup
            // pops just the top popup through the page's Navigation.
            if (Navigation.NavigationStack.Count < 2 && PopupNavigation.Instance.PopupStack.Count == 1)
                await PopupNavigation.Instance.PopAllAsync();
            else
                await Navigation.PopPopupAsync();
        }

        private Color GetColorResource(string key)
        {
            // Page-level resources win over application-wide ones, so the popup can override a
            // shared color key; the found value must be a Color or the cast throws.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
                return (Color)pageValue;
            return (Color)Application.Current.Resources[key];
        }

        private DataTemplate CreateArticleTemplate()
        {
            // The factory runs once for each item the template realises, so every card gets fresh
            // controls and its color lookups happen at that moment.
            return new DataTemplate(() =>
            {
                var card = new PancakeView
                {
                    WidthRequest = 180,
                    CornerRadius = new CornerRadius(10, 10, 10, 10),
                    Padding = new Thickness(0, 0, 0, 0),
                    IsClippedToBounds = true,
                    Shadow = new DropShadow { Color = new Color(1, 0, 0, 1), Offset = new Point(0, 10) },
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                card.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetColorResource("BackgroundColorLight"), GetColorResource("BackgroundColorDark"));

                var grid = new Grid();
                // The rows have fixed heights, 120 for the image and 110 for the details, so the
                // card stays 230 high whatever the title length.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(120) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(110) });

                var articleImage = new ImageButton
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(articleImage, 0);
                articleImage.SetBinding(ImageButton.SourceProperty, "image");
                // Inside the item template the BindingContext is the article, so the command
                // binding uses the page as its source to reach ShowUrlCommand on the page's
                // BindingContext, while the parameter still binds to the article's uri.
                articleImage.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.ShowUrlCommand", source: this));
                articleImage.SetBinding(ImageButton.CommandParameterProperty, "uri");
                grid.Children.Add(articleImage);

                var details = new StackLayout
                {
                    Spacing = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(8, 2, 8, 10)
                };
                Grid.SetRow(details, 1);

                details.Children.Add(new Image
                {
                    Source = "fl_TortaFenLogo_Light.png",
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.Start
                });

                var titleLabel = new Label
                {
                    FontFamily = "SpaceGroteskBold",
                    FontSize = 17,
                    LineHeight = 0.9,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 3
                };
                titleLabel.SetBinding(Label.TextProperty, "title");
                var titleTap = new TapGestureRecognizer();
                // This repeats the image's command wiring, so tapping the title opens the same
                // uri.
                titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShowUrlCommand", source: this));
                titleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "uri");
                titleLabel.GestureRecognizers.Add(titleTap);
                details.Children.Add(titleLabel);

                // Spacing is zero, so the gaps come from the literal "by " and " • " labels, and
                // the row reads as by author • date.
                var byline = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var byLabel = new Label { Text = "by ", FontSize = 11 };
                byLabel.SetAppThemeColor(Label.TextColorProperty, GetColorResource("SystemGrayLight"), GetColorResource("SystemGrayDark"));
                byline.Children.Add(byLabel);

                var authorLabel = new Label { FontSize = 11 };
                authorLabel.SetBinding(Label.TextProperty, "author");
                authorLabel.SetAppThemeColor(Label.TextColorProperty, GetColorResource("SystemGrayLight"), GetColorResource("SystemGrayDark"));
                byline.Children.Add(authorLabel);

                var separatorLabel = new Label { Text = " • ", FontSize = 11 };
                separatorLabel.SetAppThemeColor(Label.TextColorProperty, GetColorResource("SystemGrayLight"), GetColorResource("SystemGrayDark"));
                byline.Children.Add(separatorLabel);

                var dateLabel = new Label { FontSize = 11 };
                // The timestamp is shown as a two-digit month, a two-digit day and a four-digit
                // year, separated by slashes.
                dateLabel.SetBinding(Label.TextProperty, new Binding("timestamp", stringFormat: "{0:MM/dd/yyyy}"));
                dateLabel.SetAppThemeColor(Label.TextColorProperty, GetColorResource("SystemGrayLight"), GetColorResource("SystemGrayDark"));
                byline.Children.Add(dateLabel);

                details.Children.Add(byline);
                grid.Children.Add(details);

                card.Content = grid;
                return card;
            });
        }
        // ### Methods for supporting animations in your popup page ###

        // Invoked before an animation appearing
        protected override void OnAppearingAnimationBegin()
        {
            // This only delegates to the base; any custom appearing animation setup would go
            // around this call.
            base.OnAppearingAnimationBegin();
        }

        // Invoked after an animation appearing
        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();
        }

        // Invoked before an animation disappearing
        protected override void OnDisappearingAnimationBegin()
        {
            base.OnDisappearingAnimationBegin();
        }

        // Invoked after an animation disappearing
        protected override void OnDisappearingAnimationEnd()
        {
            base.OnDisappearingAnimationEnd();
        }

    }
}
