/*
 * Builds in code the list cell that shows one player news item inside the player card popup. Its
 * labels bind to the item's Report, Insight and ReleaseDateLabel properties, so each cell expects
 * a news item as its binding context. Styles and colors come from FindResource, which looks in the
 * page's own resources before the application's.
 */
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class PlayerCardPopup : PopupPage
    {
        private ViewCell CreatePlayerNewsCell()
        {
            var headlineLabel = new Label
            {
                Style = (Style)FindResource("PlayerNewsHeadline")
            };
            // The binding path is taken from the property name, so renaming the property on the
            // model keeps this binding in step.
            headlineLabel.SetBinding(Label.TextProperty, nameof(PlayerNewsItemForMobile.Report));

            var insightLabel = new Label
            {
                Style = (Style)FindResource("PlayerNewsDetail")
            };
            insightLabel.SetBinding(Label.TextProperty, nameof(PlayerNewsItemForMobile.Insight));

            // The source text is fixed and not bound, so it is the same for every item. The top
            // margin of 8 sets it apart from the insight text above.
            var sourceLabel = new Label
            {
                Style = (Style)FindResource("PlayerNewsDate"),
                FontAttributes = FontAttributes.Italic,
                Text = "Rotowire",
                Margin = new Thickness(0, 8, 0, 0)
            };

            var releaseDateLabel = new Label
            {
                Style = (Style)FindResource("PlayerNewsDate"),
                FontAttributes = FontAttributes.Italic
            };
            releaseDateLabel.SetBinding(Label.TextProperty, nameof(PlayerNewsItemForMobile.ReleaseDateLabel));

            // Spacing 0 stacks the labels with no gaps between them, and they show in the order
            // they are added below.
            var contentStack = new StackLayout
            {
                Spacing = 0
            };
            contentStack.Children.Add(headlineLabel);
            contentStack.Children.Add(insightLabel);
            contentStack.Children.Add(sourceLabel);
            contentStack.Children.Add(releaseDateLabel);

            var frame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(20, 10, 20, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                Content = contentStack
            };

            var divider = new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(0, 1, 0, 1),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The divider switches between the light and dark gray as the app theme changes.
            divider.SetAppThemeColor(
                VisualElement.BackgroundColorProperty,
                (Color)FindResource("SystemGray4Light"),
                (Color)FindResource("SystemGray4Dark"));

            var rootStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            rootStack.Children.Add(frame);
            rootStack.Children.Add(divider);

            return new ViewCell
            {
                View = rootStack
            };
        }

        /// <summary>
        /// The callers cast the result to Style or Color, so a resource of the wrong type throws at
        /// that cast.
        /// </summary>
        private object FindResource(string key)
        {
            // A key in the page's resources overrides the same key in the application's. The
            // application dictionary is used only when the page lacks the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
