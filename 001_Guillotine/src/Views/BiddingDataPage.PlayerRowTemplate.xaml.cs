/*
 * Builds in code one row of the bidding data list: a seven-column grid inside a ViewCell, with
 * each view bound by path to a property of the row's item. The player name's tap gesture reaches
 * up to the enclosing BiddingDataPage and runs its view model's PlayerCardCommand, passing the row
 * item. Styles are read from App.Current.Resources by key, so each key used here must exist when
 * the row is built.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;

using Guillotine.Shared.Models;
using Guillotine.ViewModels;

namespace Guillotine.Views
{
    public partial class BiddingDataPage : ContentPage
    {
        private sealed partial class PlayerRowTemplate
        {
            /// <summary>
            /// Each call creates a new set of views, so rows never share controls. Bindings without
            /// a Source resolve against the BindingContext the list assigns to the cell, which is
            /// the row item. The cell is returned typed as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The -1 side margins let the image spread one unit past each edge of its 54-wide
                // column. AspectFill crops the image to fill the space. The placeholder appears
                // when the bound URL fails to load.
                var headshot = new CachedImage
                {
                    Margin = new Thickness(-1, 0, -1, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 54,
                    ErrorPlaceholder = "anonymous3.png"
                };
                headshot.SetBinding(CachedImage.SourceProperty, new Binding { Path = "HeadshotImageUrl" });
                Grid.SetColumn(headshot, 0);

                var playerCardTap = new TapGestureRecognizer();
                // The command lives on the page's BindingContext, not on the row item.
                // FindAncestor therefore walks up to the BiddingDataPage and reads
                // PlayerCardCommand from its BindingContext.
                playerCardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding
                {
                    Path = "BindingContext.PlayerCardCommand",
                    Source = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(BiddingDataPage))
                });
                // Path "." binds to the binding context itself, so the command receives the whole
                // row item as its parameter.
                playerCardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding { Path = "." });

                var playerName = new Label
                {
                    Style = (Style)App.Current.Resources["PlayerCardLink"],
                    FontSize = 14,
                    GestureRecognizers = { playerCardTap }
                };
                playerName.SetBinding(Label.TextProperty, new Binding { Path = "FirstInitialAndLastName" });

                var injuryStatus = new Label
                {
                    TextColor = Color.Red,
                    FontSize = 12,
                    Margin = new Thickness( 2,0,0,4 )
                };
                injuryStatus.SetBinding(Label.TextProperty, new Binding { Path = "InjuryStatus" });

                var teamAndPosition = new Label
                {
                    Style = (Style)App.Current.Resources["PlayerTeam"],
                    Margin = new Thickness( 3,1,0,0 )
                };
                teamAndPosition.SetBinding(Label.TextProperty, new Binding { Path = "NFLTeamAndPositionLabel" });

                var recentNews = new ImageButton
                {
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 22,
                    WidthRequest = 17,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness( 3,1,0,0 )
                };
                // The button's image is whatever the item's RecentNews value resolves to as an
                // image source.
                recentNews.SetBinding(ImageButton.SourceProperty, new Binding { Path = "RecentNews" });

                // Zero spacing, margin and padding pack four stacked views into the 54-high row.
                // The stack sits in column 1, which is 100 units wide.
                var playerDetails = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    Margin = new Thickness(),
                    Padding = new Thickness(),
                    Children = {
                        playerName,
                        injuryStatus,
                        teamAndPosition,
                        recentNews
                    }
                };
                Grid.SetColumn(playerDetails, 1);

                var averageWinBid = new Label
                {
                    Style = (Style)App.Current.Resources["TableData"]
                };
                // The C0 format shows currency with no decimals, using the current culture. For
                // example, 12.6 shows as "$13" under en-US. The same format is used for the min,
                // max and FAAB columns.
                averageWinBid.SetBinding(Label.TextProperty, new Binding { Path = "ReportAverageWinBid", StringFormat = "{0:C0}" });
                Grid.SetColumn(averageWinBid, 2);

                var minWinBid = new Label
                {
                    Style = (Style)App.Current.Resources["TableData"]
                };
                minWinBid.SetBinding(Label.TextProperty, new Binding { Path = "ReportMinWinBid", StringFormat = "{0:C0}" });
                Grid.SetColumn(minWinBid, 3);

                var maxWinBid = new Label
                {
                    Style = (Style)App.Current.Resources["TableData"]
                };
                maxWinBid.SetBinding(Label.TextProperty, new Binding { Path = "ReportMaxWinBid", StringFormat = "{0:C0}" });
                Grid.SetColumn(maxWinBid, 4);

                var totalFaabSpent = new Label
                {
                    Style = (Style)App.Current.Resources["TableData"]
                };
                totalFaabSpent.SetBinding(Label.TextProperty, new Binding { Path = "ReportTotalFAABSpent", StringFormat = "{0:C0}" });
                Grid.SetColumn(totalFaabSpent, 5);

                var ownedPercentage = new Label
                {
                    Style = (Style)App.Current.Resources["TableData"]
                };
                // The item supplies this value already formatted, so the binding sets no
                // StringFormat.
                ownedPercentage.SetBinding(Label.TextProperty, new Binding { Path = "OwnedPercentageFormatted" });
                Grid.SetColumn(ownedPercentage, 6);

                // The column widths are 54, 100, 60, 60, 60, 80 and 60, which total 474 units, or
                // 484 with the side padding. The Grid.SetColumn calls above (0 through 6) assign
                // each child to one of these columns. The single 54-high row matches the
                // headshot's HeightRequest.
                return new ViewCell
                {
                    View = new Grid
                    {
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness ( 5, 0, 5, 0 ),
                        BackgroundColor = Color.FromHex("#182946"),
                        RowDefinitions = {
                            new RowDefinition { Height = new GridLength( 54 ) }
                        },
                        ColumnDefinitions = {
                            new ColumnDefinition { Width = new GridLength( 54 ) },
                            new ColumnDefinition { Width = new GridLength( 100) },
                            new ColumnDefinition { Width = new GridLength( 60 ) },
                            new ColumnDefinition { Width = new GridLength( 60 ) },
                            new ColumnDefinition { Width = new GridLength( 60 ) },
                            new ColumnDefinition { Width = new GridLength( 80 ) },
                            new ColumnDefinition { Width = new GridLength( 60 ) }
                        },
                        Children = {
                            headshot,
                            playerDetails,
                            averageWinBid,
                            minWinBid,
                            maxWinBid,
                            totalFaabSpent,
                            ownedPercentage
                        }
                    }
                };
            }
        }
    }
}
