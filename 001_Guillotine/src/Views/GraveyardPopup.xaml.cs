/*
 * Builds, in code, the cell for one player row of a list. The cell is a grid with one 54-unit
 * content row above a 3-unit separator row. Its four columns hold, in order, a framed initials
 * badge, a cached headshot, a stack with the name, injury status and news icon above the team
 * label, and the score. Every varying value comes from a binding by property name, so each row
 * shows whatever its binding context exposes under those names.
 */
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class GraveyardPopup : PopupPage
    {
        /// <summary>
        /// Returns a new ViewCell on every call, typed as object, so each row gets its own view
        /// tree; the object return type matches the Func&lt;object&gt; that a Xamarin.Forms
        /// DataTemplate constructor accepts.
        /// </summary>
        private object LoadDataTemplate()
        {
            var cell = new ViewCell();
            var mainGrid = new Grid 
            { 
                RowSpacing = 0, 
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand 
            };
            // Each cell is 54 + 3 = 57 units tall; the second row only holds the separator line.
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });

            // The three absolute columns take 44 + 54 + 70 = 168 units, and the star column gets
            // the rest, for example 360 − 168 = 192 on a 360-wide list.
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44, GridUnitType.Absolute) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54, GridUnitType.Absolute) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70, GridUnitType.Absolute) });

            // The outer frame is 2 units larger than the inner one (34 against 32), so its navy
            // colour shows as a ring around the dark inner circle.
            var playerImageBorderOuter = new Frame 
            { 
                Style = (Style)App.Current.Resources["PlayerImageBorderFrame"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center, 
                BackgroundColor = Color.FromRgb(41, 67, 103),
                HeightRequest = 34,
                WidthRequest = 34
            };
            
            playerImageBorderOuter.SetValue(Grid.RowProperty, 0);
            playerImageBorderOuter.SetValue(Grid.ColumnProperty, 0);
            
            var playerImageBorderInner = new Frame 
            { 
                Style = (Style)App.Current.Resources["PlayerImageCircleFrame"], 
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center, 
                BackgroundColor = Color.FromRgb(7, 24, 49),
                HeightRequest = 32,
                WidthRequest = 32
            };

            playerImageBorderInner.SetValue(Grid.RowProperty, 0);
            playerImageBorderInner.SetValue(Grid.ColumnProperty, 0);

            var playerImageLabel = new Label 
            { 
                Text = "BN",
                FontSize = 13,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Nesting is label inside inner frame inside outer frame, and only the outer frame is
            // added to the grid.
            playerImageBorderInner.Content = playerImageLabel;
            
            playerImageBorderOuter.Content = playerImageBorderInner;
            
            mainGrid.Children.Add(playerImageBorderOuter);

            //avatar image
            var image = new FFImageLoading.Forms.CachedImage
            {
                Margin = new Thickness(-12, -7, -1, -7),
                Aspect = Aspect.AspectFill,
                HeightRequest = 58,
                ErrorPlaceholder = "anonymous3.png"
            };
            image.SetValue(Grid.ColumnProperty, 1);
            image.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            image.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);

            // When HeadshotImageUrl fails to load, the ErrorPlaceholder image is shown instead.
            image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "HeadshotImageUrl");
            mainGrid.Children.Add(image);

            //label names
            var stackNameLabels = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 1, Padding = 0, Margin = 0, VerticalOptions = LayoutOptions.Center};
            stackNameLabels.SetValue(Grid.RowProperty, 0);
            stackNameLabels.SetValue(Grid.ColumnProperty, 2);
            // Name, injury status and news icon sit on one horizontal line, and the team label
            // sits under them in the vertical stack.
            var stackLeadingIcons = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Padding = 0, Margin = 0 };

            var labelName = new Label { Style = (Style)App.Current.Resources["PlayerCardLink"] };
            labelName.SetBinding(Label.TextProperty, "FirstInitialAndLastName");
            stackLeadingIcons.Children.Add(labelName);

            var labelInjuryStatus = new Label { TextColor = Color.Red, FontSize = 12, Margin = new Thickness(2, 0, 0, 4) };
            labelInjuryStatus.SetBinding(Label.TextProperty, "InjuryStatus");
            stackLeadingIcons.Children.Add(labelInjuryStatus);

            var imageNews = new ImageButton { Source = "icon_news.png", VerticalOptions = LayoutOptions.Center, HeightRequest = 12, WidthRequest = 12, Aspect = Aspect.Fill, CornerRadius = 0, Margin = new Thickness(4,1,0,0) };
            stackLeadingIcons.Children.Add(imageNews);
            stackNameLabels.Children.Add(stackLeadingIcons);

            var labelTeam = new Label { Style = (Style)App.Current.Resources["PlayerTeam"], Margin = new Thickness(3,1,0,0) };
            labelTeam.SetBinding(Label.TextProperty, "NFLTeamAndPositionLabel");
            stackNameLabels.Children.Add(labelTeam);
            mainGrid.Children.Add(stackNameLabels);

            //score
            var labelScore = new Label { Style = (Style)App.Current.Resources["TableData"], FontSize = 16 };
            labelScore.SetBinding(Label.TextProperty, "PointsWithText");

            // With no row set, the score takes the default row 0 next to the name block.
            labelScore.SetValue(Grid.ColumnProperty, 3);
            mainGrid.Children.Add(labelScore);

            //bottom line separator
            var boxViewSeparator = new BoxView { HeightRequest = 1, Margin = new Thickness (0, 1, 0, 1) };
            boxViewSeparator.SetValue(Grid.RowProperty, 1);
            // Spanning all 4 columns draws the separator across the full cell width in row 1.
            boxViewSeparator.SetValue(Grid.ColumnSpanProperty, 4);
            // The cast throws unless the SeparatorNavy resource exists and holds a Color.
            boxViewSeparator.BackgroundColor = (Color)App.Current.Resources["SeparatorNavy"];
            mainGrid.Children.Add(boxViewSeparator);

            // The grid becomes the cell's whole view, so the bindings above resolve against the
            // cell's binding context.
            cell.View = mainGrid;

            return cell;
        }
    }
}
