/*
 * Builds, in code, the template that shows a traded player as a round headshot with the last name
 * beneath it. The factory creates a new stack and grid for each item. Its bindings resolve by
 * property name against that item's binding context. FindStyle supplies the frame's style,
 * checking the page's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;
using Newtonsoft.Json;
using Guillotine.Controls;
using Rg.Plugins.Popup.Extensions;
using Plugin.FirebasePushNotification;
using Guillotine.Shared.Models;
using FFImageLoading.Forms;

namespace Guillotine.Views
{
    public partial class TradeLandingPage : ContentPage
    {
        private DataTemplate CreateTradedPlayerTemplate()
        {
            // The factory runs once per displayed item, so no views are shared between rows.
            return new DataTemplate(() =>
            {
                var playerStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Spacing = 0
                };

                var playerGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start
                };
                playerGrid.RowDefinitions.Add(new RowDefinition { Height = 44 });
                playerGrid.RowDefinitions.Add(new RowDefinition { Height = 20 });
                // The columns total 54 units: the 44-unit image sits in the middle column between
                // two 5-unit gutters, which the name label can also use.
                playerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 5 });
                playerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 44 });
                playerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 5 });

                // A CornerRadius of 22 is half the 44-unit cell, which rounds the frame into a
                // circle.
                var imageFrame = new Frame
                {
                    Style = FindStyle("PlayerImageCircleFrame"),
                    BorderColor = Color.FromRgb(14, 41, 74),
                    CornerRadius = 22
                };
                Grid.SetRow(imageFrame, 0);
                Grid.SetColumn(imageFrame, 1);

                var headshotImage = new CachedImage
                {
                    Margin = new Thickness(-1, 0, -1, -7),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFit,
                    ErrorPlaceholder = "anonymous3.png"
                };
                Grid.SetColumn(headshotImage, 0);
                // nameof yields only the property name, so the binding works on any context that
                // exposes HeadshotImageUrl; if loading fails, the error placeholder is shown.
                headshotImage.SetBinding(CachedImage.SourceProperty, nameof(RosteredPlayerViewModel.HeadshotImageUrl));
                imageFrame.Content = headshotImage;
                playerGrid.Children.Add(imageFrame);

                var lastNameLabel = new Label
                {
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetRow(lastNameLabel, 1);
                // Spanning all three columns gives the name 54 units before its tail is truncated.
                Grid.SetColumnSpan(lastNameLabel, 3);
                lastNameLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.LastName));
                playerGrid.Children.Add(lastNameLabel);

                playerStack.Children.Add(playerGrid);
                return playerStack;
            });
        }

        private Style FindStyle(string key)
        {
            // Page resources win over application resources. If the value under the key is not a
            // Style, the cast throws, and a miss in both places returns null.
            if (Resources != null && Resources.TryGetValue(key, out var pageStyle))
                return (Style)pageStyle;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appStyle))
                return (Style)appStyle;
            return null;
        }
         	}
}
