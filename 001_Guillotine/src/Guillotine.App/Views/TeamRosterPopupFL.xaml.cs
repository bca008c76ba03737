/*
 * Shows a team roster in a popup page bound to the view model passed in, and builds the roster's
 * list row template in code. The constructor sets that view model as the binding context, keeps a
 * reference to it, and applies a platform-wide corner radius to the root frame when one is
 * configured. Each template row is a grid with a summary badge column and a player column. Two
 * badge-and-row pairs sit in the same cells, and the item's visibility flags decide which pair
 * shows. A divider below them takes its color from page or app resources.
 */
using Guillotine.Shared.Helpers;
using Guillotine.Shared.Models;
using Guillotine.Shared.Services;
using Guillotine.ViewModels;
using Guillotine.Controls;
using Guillotine.Shared;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using Syncfusion.SfPicker.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamRosterPopupFL : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Holds the same object that the constructor assigns to BindingContext.
        /// </summary>
        TeamDetailsViewModel viewModel;

        public TeamRosterPopupFL(TeamDetailsViewModel viewmodel)
        {
            InitializeComponent();
            BindingContext = viewmodel;
            viewModel = viewmodel;

            // The radius is applied only when one is configured; otherwise _rootFrame keeps
            // whatever radius it already has.
            if (PlatformConfig.Instance.WindowCornerRadius != null)
            {
                _rootFrame.CornerRadius = PlatformConfig.Instance.WindowCornerRadius;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Return true if you don't want to close this popup page when a back button is pressed
            return true;
        }

        DataTemplate CreateRosterPlayerTemplate()
        {
            // The factory runs once for each row the list creates, so every row gets its own grid
            // and controls and nothing is shared between rows.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    Padding = new Thickness(0)
                };

                // Each item sizes its own summary area through its row-height and column-width
                // properties. Row 1 is a fixed 1-unit line for the divider, and row 2 sizes to its
                // content, though nothing is placed in it.
                var summaryRow = new RowDefinition();
                summaryRow.SetBinding(RowDefinition.HeightProperty, new Binding("SlotSummaryViewRowHeight"));
                grid.RowDefinitions.Add(summaryRow);
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var summaryColumn = new ColumnDefinition();
                summaryColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("SlotSummaryViewColumnWidth"));
                grid.ColumnDefinitions.Add(summaryColumn);
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // Standard layout
                var standardBadge = new Frame
                {
                    Margin = new Thickness(-10, 0, 0, 0),
                    CornerRadius = 5,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The -10 left margin pulls the badge 10 units past the left edge of its cell.
                Grid.SetRow(standardBadge, 0);
                Grid.SetColumn(standardBadge, 0);
                // The standard and compact pairs share the same cells and are kept apart only by
                // their visibility bindings. If both flags are true they overlap; if both are
                // false, row 0 is empty.
                standardBadge.SetBinding(IsVisibleProperty, new Binding("ShowStandardSummaryStatsSection"));
                standardBadge.SetBinding(BackgroundColorProperty, new Binding("PositionColor"));
                grid.Children.Add(standardBadge);

                var benchLabel = new Label
                {
                    Text = "BN",
                    FontFamily = "SpaceGroteskBold",
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(1, 0, 0, 0),
                    TextColor = Color.White,
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(benchLabel, 0);
                Grid.SetColumn(benchLabel, 0);
                benchLabel.SetBinding(IsVisibleProperty, new Binding("ShowStandardSummaryStatsSection"));
                // The label is added after the badge so it draws on top of it, because later Grid
                // children render above earlier ones.
                grid.Children.Add(benchLabel);

                var playerRow = new RosteredPlayerRow();
                Grid.SetRow(playerRow, 0);
                Grid.SetColumn(playerRow, 1);
                playerRow.SetBinding(IsVisibleProperty, new Binding("ShowStandardSummaryStatsSection"));
                // Filled is set to a fixed value rather than bound, so it is true for every row.
                playerRow.SetValue(RosteredPlayerRow.FilledProperty, true);
                // The "." path passes the whole list item to the row as its player.
                playerRow.SetBinding(RosteredPlayerRow.PlayerProperty, new Binding("."));
                // With the page as the source, the path reads PlayerCardCommand from the page's
                // view model. Without a source, the binding would look for it on the row's item.
                playerRow.SetBinding(RosteredPlayerRow.ShowPlayerCardCommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
                grid.Children.Add(playerRow);

                // Compact layout
                var compactBadge = new Frame
                {
                    Margin = new Thickness(-10, 0, 0, 0),
                    CornerRadius = 5,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(compactBadge, 0);
                Grid.SetColumn(compactBadge, 0);
                compactBadge.SetBinding(IsVisibleProperty, new Binding("ShowCompactSummaryStatsSection"));
                compactBadge.SetBinding(BackgroundColorProperty, new Binding("PositionColor"));
                grid.Children.Add(compactBadge);

                // The compact pair repeats the standard layout but has no text label over its
                // badge.
                var compactPlayerRow = new RosteredPlayerRowCompact();
                Grid.SetRow(compactPlayerRow, 0);
                Grid.SetColumn(compactPlayerRow, 1);
                compactPlayerRow.SetBinding(IsVisibleProperty, new Binding("ShowCompactSummaryStatsSection"));
                compactPlayerRow.SetValue(RosteredPlayerRowCompact.FilledProperty, true);
                compactPlayerRow.SetBinding(RosteredPlayerRowCompact.PlayerProperty, new Binding("."));
                compactPlayerRow.SetBinding(RosteredPlayerRowCompact.ShowPlayerCardCommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
                grid.Children.Add(compactPlayerRow);

                // Divider
                var divider = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(divider, 1);
                // Spanning both columns makes the line run under the badge and the player row.
                Grid.SetColumnSpan(divider, 2);
                // Each color is looked up once, when the row is built. SetOnAppTheme then switches
                // between the two as the app theme changes.
                divider.SetOnAppTheme(BackgroundColorProperty, FindColorResource("SystemGray4Light"), FindColorResource("SystemGray4Dark"));
                grid.Children.Add(divider);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Page resources are checked before application resources. If the key is missing from
        /// both, or holds something other than a Color, the result is Color.Default. For example,
        /// if the page defines the key as a string, the application value is used instead.
        /// </summary>
        Color FindColorResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var local) && local is Color localColor)
                return localColor;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var shared) && shared is Color sharedColor)
                return sharedColor;

            return Color.Default;
        }
    }
}
