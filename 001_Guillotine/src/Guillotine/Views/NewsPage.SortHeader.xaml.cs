/*
 * Builds the header row for a sortable list as a ViewCell wrapping a four-column Grid whose
 * background follows the light or dark app theme. Each column holds a caption label and a sort
 * icon button. Both are wired to OnHeaderTapped through their own TapGestureRecognizer, each
 * carrying that column's sort key. Theme colours are looked up by resource key, first in the
 * page's own resources and then in the application's.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class NewsPage : ContentPage
    {
        /// <summary>
        /// Icon file names for the unsorted state; every column's button starts with one of these,
        /// chosen by the current app theme.
        /// </summary>
        private const string SortNoneLightIcon = "fl_icon_SortNone_Light.png";
        private const string SortNoneDarkIcon = "fl_icon_SortNone_Dark.png";

        private object CreateSortHeaderCell()
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 0, 5, 0),
                RowSpacing = 0
            };
            grid.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty,
                FindStaticResource("BackgroundColorLight"),
                FindStaticResource("BackgroundColorDark"));

            // The first two columns have fixed widths of 170 and 42, and the two star columns
            // split whatever width remains equally.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(170) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Arguments are grid column index, caption text, sort key passed to the tap handler,
            // and whether the column's contents are centred.
            grid.Children.Add(CreateSortHeaderColumn(0, "PLAYER", "fullName", false));
            grid.Children.Add(CreateSortHeaderColumn(1, "TEAM", "nflTeam", true));
            grid.Children.Add(CreateSortHeaderColumn(2, "POS", "pos", true));
            grid.Children.Add(CreateSortHeaderColumn(3, "POS", "SiteRanking", true));

            var cell = new ViewCell { View = grid };
            return cell;
        }

        private StackLayout CreateSortHeaderColumn(int column, string caption, string sortKey, bool centered)
        {
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 3,
                Padding = new Thickness(0, 5, 0, 5),
                VerticalOptions = LayoutOptions.Center
            };
            // The column is set on the stack, so the label and button inside it share one grid
            // cell.
            Grid.SetColumn(stack, column);
            if (centered)
                stack.HorizontalOptions = LayoutOptions.Center;

            var label = new Label
            {
                Text = caption,
                FontSize = 11,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromRgb(155, 156, 157)
            };
            if (centered)
            {
                label.HorizontalOptions = LayoutOptions.Center;
                label.HorizontalTextAlignment = TextAlignment.Center;
            }
            // Label and button each get their own recognizer with the same key, so tapping either
            // one reports the same column.
            label.GestureRecognizers.Add(CreateHeaderTap(sortKey));
            stack.Children.Add(label);

            var sortButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 17,
                VerticalOptions = LayoutOptions.Center
            };
            sortButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, SortNoneLightIcon, SortNoneDarkIcon);
            if (centered)
                sortButton.HorizontalOptions = LayoutOptions.Center;
            sortButton.GestureRecognizers.Add(CreateHeaderTap(sortKey));
            stack.Children.Add(sortButton);

            return stack;
        }

        private TapGestureRecognizer CreateHeaderTap(string sortKey)
        {
            // The handler can read the sort key from CommandParameter, so one shared handler
            // serves every column.
            var tap = new TapGestureRecognizer { CommandParameter = sortKey };
            tap.Tapped += OnHeaderTapped;
            return tap;
        }

        private object FindStaticResource(string key)
        {
            // Page-level resources win. A key missing from the page is taken from the application
            // dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
