/*
 * Builds in code the header template for a grouped list on this page, binding each header to its
 * group's Key and IsExpand values. Data triggers on the Key text set the header and title
 * backgrounds from resource colors and swap the diagonal image file. Triggers on IsExpand switch
 * the label text and the arrow image. CreateDataTrigger makes each single-setter trigger,
 * ThemedImageSource picks an image file from the app theme, and FindStaticResource looks up colors
 * in page resources first and then application resources.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class ContestLobbyPage : ContentPage
    {
        /// <summary>
        /// The lambda runs once for each header the list creates, so the resource lookups happen
        /// then; a missing color key throws at that point rather than when this method is called.
        /// </summary>
        private DataTemplate CreateGroupHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var header = new Grid
                {
                    HeightRequest = 35,
                    ColumnSpacing = 0
                };

                // The triggers compare the bound Key with these exact strings, not with the
                // uppercased text the title label displays. A Key matching none of them leaves the
                // grid with no background set.
                header.Triggers.Add(CreateDataTrigger(typeof(Grid), "Key", "FEATURED", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGBlue")));
                header.Triggers.Add(CreateDataTrigger(typeof(Grid), "Key", "CLASSIC", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGGreen")));
                header.Triggers.Add(CreateDataTrigger(typeof(Grid), "Key", "BEST BALL", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGPurple")));
                header.Triggers.Add(CreateDataTrigger(typeof(Grid), "Key", "OPTIMAL LINEUP", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGPink")));
                header.Triggers.Add(CreateDataTrigger(typeof(Grid), "Key", "SECOND CHANCE", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGRed")));
                header.Triggers.Add(CreateDataTrigger(typeof(Grid), "Key", "SUPER CHOP", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGOrange")));
                header.Triggers.Add(CreateDataTrigger(typeof(Grid), "Key", "FREE ENTRY", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGBlue")));
                header.Triggers.Add(CreateDataTrigger(typeof(Grid), "Key", "UNKNOWN", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGBlue")));

                // The four columns are the title (sized to its text), a fixed 16-unit diagonal
                // strip, a star column that takes the remaining width for the expand label, and
                // the arrow (sized to its content).
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16) });
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // Zero padding leaves the label's own margin as the only spacing inside the
                // coloured title block.
                var titleFrame = new Frame
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(titleFrame, 0);

                titleFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "Key", "FEATURED", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGDiagBlue")));
                titleFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "Key", "CLASSIC", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGDiagGreen")));
                titleFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "Key", "BEST BALL", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGDiagPurple")));
                titleFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "Key", "OPTIMAL LINEUP", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGDiagPink")));
                titleFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "Key", "SECOND CHANCE", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGDiagRed")));
                titleFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "Key", "SUPER CHOP", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGDiagOrange")));
                titleFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "Key", "FREE ENTRY", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGDiagBlue")));
                titleFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "Key", "UNKNOWN", VisualElement.BackgroundColorProperty, FindStaticResource("LobbyBGDiagBlue")));

                var titleLabel = new Label
                {
                    TextTransform = TextTransform.Uppercase,
                    FontFamily = "SpaceGroteskBold",
                    FontSize = 19,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(15, 0, 10, 0)
                };
                // The binding path resolves against the header's BindingContext, the same object
                // the Key triggers read.
                titleLabel.SetBinding(Label.TextProperty, new Binding("Key"));

                titleFrame.Content = titleLabel;
                header.Children.Add(titleFrame);

                // The green file set here matches the CLASSIC trigger and stays in place when Key
                // matches no trigger.
                var diagonalImage = new Image
                {
                    Source = ImageSource.FromFile("fl_Background_GreenDiag.png"),
                    Aspect = Aspect.AspectFill
                };
                Grid.SetColumn(diagonalImage, 1);

                diagonalImage.Triggers.Add(CreateDataTrigger(typeof(Image), "Key", "FEATURED", Image.SourceProperty, ImageSource.FromFile("fl_Background_BlueDiag.png")));
                diagonalImage.Triggers.Add(CreateDataTrigger(typeof(Image), "Key", "CLASSIC", Image.SourceProperty, ImageSource.FromFile("fl_Background_GreenDiag.png")));
                diagonalImage.Triggers.Add(CreateDataTrigger(typeof(Image), "Key", "BEST BALL", Image.SourceProperty, ImageSource.FromFile("fl_Background_PurpleDiag.png")));
                diagonalImage.Triggers.Add(CreateDataTrigger(typeof(Image), "Key", "OPTIMAL LINEUP", Image.SourceProperty, ImageSource.FromFile("fl_Background_PinkDiag.png")));
                diagonalImage.Triggers.Add(CreateDataTrigger(typeof(Image), "Key", "SECOND CHANCE", Image.SourceProperty, ImageSource.FromFile("fl_Background_RedDiag.png")));
                diagonalImage.Triggers.Add(CreateDataTrigger(typeof(Image), "Key", "SUPER CHOP", Image.SourceProperty, ImageSource.FromFile("fl_Background_OrangeDiag.png")));
                diagonalImage.Triggers.Add(CreateDataTrigger(typeof(Image), "Key", "FREE ENTRY", Image.SourceProperty, ImageSource.FromFile("fl_Background_BlueDiag.png")));
                diagonalImage.Triggers.Add(CreateDataTrigger(typeof(Image), "Key", "UNKNOWN", Image.SourceProperty, ImageSource.FromFile("fl_Background_BlueDiag.png")));

                header.Children.Add(diagonalImage);

                // The default text matches the IsExpand True trigger, so it also shows before
                // IsExpand is bound or if IsExpand matches neither trigger.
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

                // The triggers on IsExpand drive both this label and the arrow image, so the two
                // switch together.
                expandLabel.Triggers.Add(CreateDataTrigger(typeof(Label), "IsExpand", "True", Label.TextProperty, "COLLAPSE"));
                expandLabel.Triggers.Add(CreateDataTrigger(typeof(Label), "IsExpand", "False", Label.TextProperty, "EXPAND"));

                header.Children.Add(expandLabel);

                var arrowImage = new Image
                {
                    Margin = new Thickness(3, 12, 16, 12),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(arrowImage, 3);
                // Both theme arguments name the same file, so the starting arrow is the down arrow
                // in either theme.
                arrowImage.SetOnAppTheme<ImageSource>(Image.SourceProperty, "fl_icon_ArrowDown_Dark.png", "fl_icon_ArrowDown_Dark.png");

                // ThemedImageSource runs once, while this header is being built, so each trigger
                // keeps the file chosen then even if the app theme changes later.
                arrowImage.Triggers.Add(CreateDataTrigger(typeof(Image), "IsExpand", "True", Image.SourceProperty, ThemedImageSource("fl_icon_ArrowDown_Dark.png", "fl_icon_ArrowDown_Dark.png")));
                arrowImage.Triggers.Add(CreateDataTrigger(typeof(Image), "IsExpand", "False", Image.SourceProperty, ThemedImageSource("fl_icon_ArrowUp_Dark.png", "fl_icon_ArrowUp_Dark.png")));

                header.Children.Add(arrowImage);

                return header;
            });
        }

        /// <summary>
        /// Each trigger gets exactly one setter. Its Binding has no explicit source, so it reads
        /// the target element's BindingContext.
        /// </summary>
        private static DataTrigger CreateDataTrigger(Type targetType, string path, object triggerValue, BindableProperty property, object value)
        {
            var trigger = new DataTrigger(targetType)
            {
                Binding = new Binding(path),
                Value = triggerValue
            };
            trigger.Setters.Add(new Setter { Property = property, Value = value });
            return trigger;
        }

        private static ImageSource ThemedImageSource(string light, string dark)
        {
            // When Application.Current is null, the comparison is false and the light file is
            // used.
            return ImageSource.FromFile(Application.Current?.RequestedTheme == OSAppTheme.Dark ? dark : light);
        }

        /// <summary>
        /// Page resources are checked before application resources, so a page key hides an
        /// application key with the same name.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            // Throwing here makes an unknown key fail while the header is being built, rather than
            // leaving a background unset.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
