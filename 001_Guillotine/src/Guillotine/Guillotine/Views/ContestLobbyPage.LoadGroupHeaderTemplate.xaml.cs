/*
 * Builds the header view for each contest group in the lobby list, in code, as a four-column grid:
 * a title frame, a diagonal image, an expand/collapse label and an arrow icon. Colours, images and
 * text are not set directly but through data triggers bound to the group's Key and IsExpand
 * values. Colour resources are looked up by name each time the template is built, first on the
 * page and then on the application.
 */
using Guillotine.Models;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfListView.XForms;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
	public partial class ContestLobbyPage : ContentPage
	{
        // Contest group keys and the colour family used for each, in trigger order.
        private static readonly string[] GroupKeys =
        {
            "FEATURED", "CLASSIC", "BEST BALL", "OPTIMAL LINEUP", "SECOND CHANCE", "SUPER CHOP", "FREE ENTRY", "UNKNOWN"
        };

        /// <summary>
        /// Paired with GroupKeys by index, so both arrays must keep the same length and order. For
        /// example, index 2 maps "BEST BALL" to "Purple", which gives the resource "LobbyBGPurple"
        /// and the file "fl_Background_PurpleDiag.png".
        /// </summary>
        private static readonly string[] GroupColors =
        {
            "Blue", "Green", "Purple", "Pink", "Red", "Orange", "Blue", "Blue"
        };

        // Builds the header shown above each group of contests in the lobby list.
        private object LoadGroupHeaderTemplate()
        {
            var header = new Grid
            {
                HeightRequest = 35,
                ColumnSpacing = 0
            };

            // Adds one trigger per known key to set the row background. A Key matching none of the
            // listed strings leaves the grid's default background.
            for (int i = 0; i < GroupKeys.Length; i++)
            {
                header.Triggers.Add(CreateTrigger(typeof(Grid), "Key", GroupKeys[i],
                    VisualElement.BackgroundColorProperty, FindResource("LobbyBG" + GroupColors[i])));
            }

            // Column 0 fits the title, column 1 is a fixed 16-unit diagonal strip, column 2 takes
            // the remaining width for the label, and column 3 fits the arrow.
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var titleFrame = new Frame
            {
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(titleFrame, 0);

            for (int i = 0; i < GroupKeys.Length; i++)
            {
                // Uses the "LobbyBGDiag" colour variant, so the title cell can differ from the row
                // background set above.
                titleFrame.Triggers.Add(CreateTrigger(typeof(Frame), "Key", GroupKeys[i],
                    VisualElement.BackgroundColorProperty, FindResource("LobbyBGDiag" + GroupColors[i])));
            }

            var titleLabel = new Label
            {
                TextTransform = TextTransform.Uppercase,
                FontFamily = "SpaceGroteskBold",
                FontSize = 19,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 0, 10, 0)
            };
            // The title shows the group's Key and is rendered uppercase whatever its casing.
            titleLabel.SetBinding(Label.TextProperty, "Key");

            titleFrame.Content = titleLabel;
            header.Children.Add(titleFrame);

            // The green image is the default until one of the key triggers below replaces it.
            var diagonalImage = new Image
            {
                Source = ImageSource.FromFile("fl_Background_GreenDiag.png"),
                Aspect = Aspect.AspectFill
            };
            Grid.SetColumn(diagonalImage, 1);

            for (int i = 0; i < GroupKeys.Length; i++)
            {
                diagonalImage.Triggers.Add(CreateTrigger(typeof(Image), "Key", GroupKeys[i],
                    Image.SourceProperty, ImageSource.FromFile("fl_Background_" + GroupColors[i] + "Diag.png")));
            }

            header.Children.Add(diagonalImage);

            var expandLabel = new Label
            {
                Text = "COLLAPSE",
                FontSize = 12,
                TextColor = Color.White,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(expandLabel, 2);
            // The label's text follows IsExpand: "COLLAPSE" while expanded, "EXPAND" otherwise.
            expandLabel.Triggers.Add(CreateTrigger(typeof(Label), "IsExpand", "True", Label.TextProperty, "COLLAPSE"));
            expandLabel.Triggers.Add(CreateTrigger(typeof(Label), "IsExpand", "False", Label.TextProperty, "EXPAND"));

            header.Children.Add(expandLabel);

            var arrowImage = new Image
            {
                Margin = new Thickness(3, 12, 16, 12),
                Source = ImageSource.FromFile("fl_icon_ArrowDown_Dark.png"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(arrowImage, 3);
            // The arrow points down while expanded and up while collapsed, matching the label.
            arrowImage.Triggers.Add(CreateTrigger(typeof(Image), "IsExpand", "True",
                Image.SourceProperty, ImageSource.FromFile("fl_icon_ArrowDown_Dark.png")));
            arrowImage.Triggers.Add(CreateTrigger(typeof(Image), "IsExpand", "False",
                Image.SourceProperty, ImageSource.FromFile("fl_icon_ArrowUp_Dark.png")));

            header.Children.Add(arrowImage);

            return header;
        }

        /// <summary>
        /// Returns a trigger with a single setter: while the value bound at path equals value,
        /// property takes setterValue, and it reverts when they no longer match.
        /// </summary>
        private static DataTrigger CreateTrigger(Type targetType, string path, object value, BindableProperty property, object setterValue)
        {
            var trigger = new DataTrigger(targetType)
            {
                Binding = new Binding(path),
                Value = value
            };
            trigger.Setters.Add(new Setter { Property = property, Value = setterValue });
            return trigger;
        }

        private object FindResource(string key)
        {
            // Page resources are checked first, so a page entry shadows an application entry with
            // the same key. If neither has the key, null is returned and the trigger's setter gets
            // a null value.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            return null;
        }
    }
}
