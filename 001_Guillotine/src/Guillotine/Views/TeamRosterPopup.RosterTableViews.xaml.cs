/*
 * Builds the team roster popup page in code. The constructor lays out a tabs control and a header
 * row, sets a view model that wraps a shared roster, and queues AddRosterTableViews to run on the
 * main thread. That method walks the roster's rows by 1-based position and builds a five-column
 * grid for each through a C# DataTemplate, copying in the row's current values. It appends each
 * grid to the layout the constructor made. CreateRosterSlotTemplate builds a similar row layout
 * whose parts are bound to a row's properties instead of copied, so it needs a row as its binding
 * context. The small view model class at the end hands the page the roster held in
 * TeamRosterVM.RosterForPopup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using System.Threading.Tasks;
using MvvmHelpers;

using Guillotine.ViewModels;
using Guillotine.Services;
using Guillotine.Shared.Enums;
using Guillotine.Controls;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamRosterPopup : PopupPage
    {
        /// <summary>
        /// The order of steps matters here. InitializeComponent must run first so that
        /// StackLayoutWrapper, declared in the XAML, exists before the new layout is added to it.
        /// The page's BindingContext is also set before the row builder is queued, so that builder
        /// finds the roster when it runs.
        /// </summary>
        public TeamRosterPopup()
        {
            InitializeComponent();


            // The value is copied into a local and passed to TeamRosterTabs by reference. Any
            // change the tabs make to it lands in this local only and is not written back to
            // Helpers.Settings.
            int currentLeagueYear = Helpers.Settings.CurrentLeagueYear;
            // Holds the tabs and the header row. The roster row grids are appended below them
            // later by AddRosterTableViews, so this layout is the single container for the whole
            // table.
            StackLayout stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    new TeamRosterTabs(ref currentLeagueYear),
                    new Grid
                    {
                        Children =
                        {
                            new Label {
                                // The header is fixed text, not bound to anything.
                                Text = "FA - SINGLE POST",
                                Style = (Style)Application.Current.Resources["TableData"],
                                TextColor = Color.White
                            }
                        }
                    }
                }
            };
            // The view model is created here, after the layout is built. The roster it exposes is
            // read from the shared TeamRosterVM.RosterForPopup at this moment.
            BindingContext = new TeamRosterForPopupVM();


            // Binds the layout's own BindingContext using the path BindingContext.MyRoster before
            // the layout joins the wrapper. The row grids do not rely on this binding:
            // AddRosterTableViews reads the rows through GetTeamRosterPopupVM and gives each grid
            // its row as context directly.
            stackLayout.SetBinding(StackLayout.BindingContextProperty, "BindingContext.MyRoster");
            StackLayoutWrapper.Children.Add(stackLayout);

            // Posts the row building to the main thread's queue. It therefore runs after the
            // constructor has returned and the page's content and BindingContext are in place, and
            // the UI work happens on the thread allowed to touch views. The returned Task is not
            // awaited here; AddRosterTableViews catches its own exceptions.
            Device.BeginInvokeOnMainThread(() => AddRosterTableViews(stackLayout));
        }


        /// <summary>
        /// Returns a template that builds one roster row whose parts are bound by property name
        /// (SlotLabel, SlotFilled, ADP, and so on) to the cell's binding context. Unlike the rows
        /// built in AddRosterTableViews, these cells follow later changes to a row object, provided
        /// the row raises change notifications. The news icon and the projection heading are bound
        /// through the element named GuillotineTeamRosterPopupPage rather than to the row.
        /// </summary>
        private DataTemplate CreateRosterSlotTemplate()
        {
            return new DataTemplate(() =>
            {
                var viewCell = new ViewCell();
                // Row 0 is 44 units tall and holds the content; row 1 is 3 units tall and holds
                // the separator. Columns are 44, 44, star, 60 and 60, so the star column gets
                // whatever is left. For a 360-wide cell, minus 10 of horizontal padding, that is
                // 350 - 208 = 142 units for the player info.
                var gridStackLayoutParent = new Grid //five columns (slot label, player image, player info and two stat columns)
                {
                    ColumnSpacing = 0,
                    Padding = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#182946"),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(44) },
                        new RowDefinition { Height = new GridLength(3) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(44) },
                        new ColumnDefinition { Width = new GridLength(44) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(60) },
                        new ColumnDefinition { Width = new GridLength(60) }
                    }
                };

                //slot label in a circle
                var slotLabel = new Label
                {
                    TextColor = Color.FromHex("#00C56E"),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The slot label sits inside a 44x44 frame styled as a circle, placed in column 0,
                // row 0.
                slotLabel.SetBinding(Label.TextProperty, "SlotLabel");
                gridStackLayoutParent.Children.Add(new Frame
                {
                    Style = (Style)Application.Current.Resources["PlayerImageCircleFrame"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.FromHex("#071831"),
                    HeightRequest = 44,
                    WidthRequest = 44,
                    Margin = new Thickness(0, 5, 0, 5),
                    Content = slotLabel
                }, 0, 0);

                //player headshot
                var headshot = new CachedImage
                {
                    Margin = new Thickness(-1, -1, -1, -6),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 50,
                    ErrorPlaceholder = "anonymous3.png"
                };
                // The headshot and the player info block are both shown only when SlotFilled is
                // true. The "Empty" text further down has its own flag, SlotEmpty.
                headshot.SetBinding(VisualElement.IsVisibleProperty, "SlotFilled");
                headshot.SetBinding(CachedImage.SourceProperty, "HeadshotImageUrl");
                gridStackLayoutParent.Children.Add(headshot, 1, 0);

                //player name, injury status and news icon
                var nameLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["PlayerCardLink"]
                };
                nameLabel.SetBinding(Label.TextProperty, "FirstInitialAndLastName");
                var nameTap = new TapGestureRecognizer();
                // The cell's own context is the row, so the command is reached through the named
                // page element's BindingContext, that is, the page's view model. The parameter "."
                // passes the whole row object to that command.
                nameTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardFromRosterCommand", source: GuillotineTeamRosterPopupPage));
                nameTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                nameLabel.GestureRecognizers.Add(nameTap);

                var injuryLabel = new Label
                {
                    TextColor = Color.Red,
                    FontSize = 12,
                    Margin = new Thickness(2, 0, 0, 4)
                };
                injuryLabel.SetBinding(Label.TextProperty, "InjuryStatus");

                var newsButton = new ImageButton
                {
                    Source = "icon_news.png",
                    HeightRequest = 16,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(3, 1, 0, 0)
                };
                // The news button is shown or hidden by binding IsVisible to PlayerNews, so that
                // property has to convert to a bool.
                newsButton.SetBinding(VisualElement.IsVisibleProperty, "PlayerNews");

                var teamLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["PlayerTeam"],
                    Margin = new Thickness(0, -3, 0, 0)
                };
                teamLabel.SetBinding(Label.TextProperty, "NFLTeamAndPositionLabel");

                var byeWeekLabel = new Label
                {
                    FontSize = 10,
                    TextColor = (Color)Application.Current.Resources["Silver1"],
                    Margin = new Thickness(3, 0, 0, 0)
                };
                byeWeekLabel.SetBinding(Label.TextProperty, "ByeWeek");

                var playerInfo = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                    Margin = new Thickness(16, 0, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 0,
                            Margin = new Thickness(0, 0, 0, 0),
                            Padding = new Thickness(0, 0, 0, 0),
                            Children = { nameLabel, injuryLabel, newsButton }
                        },
                        teamLabel,
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 0,
                            Margin = new Thickness(0, -3, 0, 0),
                            Padding = new Thickness(0, 0, 0, 0),
                            Children =
                            {
                                new Label
                                {
                                    Text = "Bye Week",
                                    FontSize = 10,
                                    TextColor = (Color)Application.Current.Resources["Silver1"]
                                },
                                byeWeekLabel
                            }
                        }
                    }
                };
                // The whole name, team and bye-week block goes into the star column and is hidden
                // when the slot has no player.
                playerInfo.SetBinding(VisualElement.IsVisibleProperty, "SlotFilled");
                gridStackLayoutParent.Children.Add(playerInfo, 2, 0);

                //ADP
                var adpValueLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["TableData"],
                    TextColor = (Color)Application.Current.Resources["Silver1"],
                    FontSize = 14
                };
                // The F1 format gives one decimal place, for example 12.345 shows as "12.3". It
                // applies only when ADP is a formatting numeric type; a string value passes
                // through unchanged.
                adpValueLabel.SetBinding(Label.TextProperty, new Binding("ADP", stringFormat: "{0:F1}"));
                var adpStack = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        adpValueLabel,
                        new Label
                        {
                            Text = "ADP",
                            Style = (Style)Application.Current.Resources["TableData"]
                        }
                    }
                };
                // The ADP and PICK stacks occupy columns 3 and 4. The projections and PPG stacks
                // occupy the same two cells, so the ShowDraftPickInfo and ShowProjectionsInfo
                // flags decide which pair is visible. If both flags are true, the two pairs are
                // drawn on top of each other.
                adpStack.SetBinding(VisualElement.IsVisibleProperty, "ShowDraftPickInfo");
                gridStackLayoutParent.Children.Add(adpStack, 3, 0);

                //Pick
                var pickValueLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["TableData"],
                    TextColor = (Color)Application.Current.Resources["Silver1"],
                    FontSize = 14
                };
                pickValueLabel.SetBinding(Label.TextProperty, "DraftedAtPick");
                var pickStack = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        pickValueLabel,
                        new Label
                        {
                            Text = "PICK",
                            Style = (Style)Application.Current.Resources["TableData"]
                        }
                    }
                };
                pickStack.SetBinding(VisualElement.IsVisibleProperty, "ShowDraftPickInfo");
                gridStackLayoutParent.Children.Add(pickStack, 4, 0);

                //projections
                var projectedPointsLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["TableData"],
                    TextColor = (Color)Application.Current.Resources["Silver1"],
                    FontSize = 14
                };
                projectedPointsLabel.SetBinding(Label.TextProperty, "ProjectedFantasyPointsLabel");
                var projHeadingLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["TableData"]
                };
                // Unlike the per-row values, the projection heading comes from the page's view
                // model through the named page element, so every row shows the same heading.
                projHeadingLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.ProjHeading", source: GuillotineTeamRosterPopupPage));
                var projectionsStack = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Children = { projectedPointsLabel, projHeadingLabel }
                };
                projectionsStack.SetBinding(VisualElement.IsVisibleProperty, "ShowProjectionsInfo");
                // Placed in column 3, the same cell as the ADP stack; see the visibility note
                // above.
                gridStackLayoutParent.Children.Add(projectionsStack, 3, 0);

                //points per game
                var avgFpLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["TableData"],
                    TextColor = (Color)Application.Current.Resources["Silver1"],
                    FontSize = 14
                };
                avgFpLabel.SetBinding(Label.TextProperty, new Binding("AvgFP", stringFormat: "{0:F1}"));
                var ppgStack = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        avgFpLabel,
                        new Label
                        {
                            Text = "PPG",
                            Style = (Style)Application.Current.Resources["TableData"]
                        }
                    }
                };
                ppgStack.SetBinding(VisualElement.IsVisibleProperty, "ShowProjectionsInfo");
                // Placed in column 4, the same cell as the PICK stack.
                gridStackLayoutParent.Children.Add(ppgStack, 4, 0);

                //empty slot
                var emptyStack = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        new Label
                        {
                            Text = "Empty",
                            Style = (Style)Application.Current.Resources["TableData"],
                            FontAttributes = FontAttributes.Italic
                        }
                    }
                };
                emptyStack.SetBinding(VisualElement.IsVisibleProperty, "SlotEmpty");
                // Grid.Children.Add(view, left, right, top, bottom) uses exclusive right and
                // bottom edges. So 1, 5, 0, 1 spans columns 1 to 4 of row 0, putting "Empty"
                // across everything except the slot circle.
                gridStackLayoutParent.Children.Add(emptyStack, 1, 5, 0, 1);

                //separator
                gridStackLayoutParent.Children.Add(new BoxView
                {
                    BackgroundColor = (Color)Application.Current.Resources["SeparatorNavy"],
                    Margin = new Thickness(0, 1, 0, 1)
                }, 0, 5, 1, 2);

                // The cell's View is the whole grid; the ViewCell is what a ListView or TableView
                // would host.
                viewCell.View = gridStackLayoutParent;
                return viewCell;
            });
        }


        /// <summary>
        /// Builds one grid per roster row and appends each to the given layout, in row order. Each
        /// grid gets the row's values at build time, assigned as plain property values. Later
        /// changes to a row object, or rows added after this runs, are therefore not reflected on
        /// screen.
        /// </summary>
        private async Task AddRosterTableViews(StackLayout stackLayout)
        {
            // Every exception in the loop is swallowed, including a null roster or a bad index.
            // Grids already appended stay on screen, the remaining rows are skipped, and nothing
            // is reported.
            try
            {
                // Called on every check of the loop condition, so the loop bound is the current
                // row count rather than a count taken once at the start.
                int getRowCount()
                {
                    return GetTeamRosterPopupVM().MyRoster.Rows.Count;
                }

                // Positions run from 1 to the row count and index the list as position - 1; for
                // example, position 1 reads Rows[0]. With zero rows the body never runs and only
                // the tabs and header are shown.
                for (int position = 1; position <= getRowCount(); ++position)
                {
                    // The lambda captures the loop variable position, which is a single variable
                    // shared by all passes of the for loop. The template is safe only because
                    // CreateContent is called further down in the same pass, before ++position
                    // runs. Deferring that call would make every cell read the final value, which
                    // is one past the last row.
                    var dataViewCell = new DataTemplate(() =>//since this is a C# DataTemplate, we need to fully implement it here and not use the XAML equivalent 
                    {
                        var viewCell = new ViewCell();
                        // The converter turns "44" into an absolute 44 and "*" into one star,
                        // giving the same 44/44/star/60/60 columns and 44 + 3 rows as
                        // CreateRosterSlotTemplate. Only the background colour differs.
                        var gridStackLayoutParent = new Grid //five columns (position number, player image, player info and two stat columns)
                        {
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            ColumnSpacing = 0,
                            Padding = new Thickness(5, 0, 5, 0),
                            BackgroundColor = Color.FromHex("#112A46"),
                            ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("44") },//position number (single digit)
                            new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("44") },//player image in circle "player slot" image circle frame with cached image
                            new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },//name of player and NFL team, position, and bye week
                            new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60") },//fp
                            new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60") }//fp
                            },
                            RowDefinitions =
                        {
                            new RowDefinition { Height=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("44") },
                            new RowDefinition { Height=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("3") }
                        }
                        };



                        //position number (single digit)
                        gridStackLayoutParent.Children.Add(new Frame
                        {
                            Style = (Style)Application.Current.Resources["PlayerImageCircleFrame"],
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            BackgroundColor = Color.FromHex("#061830"),
                            HeightRequest = 44,
                            WidthRequest = 44,
                            Margin = new Thickness(0, 5, 0, 5),
                            Content = new Label
                            {
                                HorizontalOptions = LayoutOptions.Center,
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.Center,
                                TextColor = Color.FromHex("#00C56E"),
                                FontSize = 14,
                                Text = GetTeamRosterPopupVM().MyRoster.Rows[position - 1].SlotLabel,
                            }
                        }, 0, 0);

                        // Shown only when the slot is filled. AspectFit here keeps the whole
                        // headshot visible inside the cell, whereas the template version uses
                        // AspectFill, which crops to fill.
                        gridStackLayoutParent.Children.Add(new CachedImage //uses cached image nuget to avoid multiple network requests and copious data transfer
                        {
                            IsVisible = GetTeamRosterPopupVM().MyRoster.Rows[position - 1].SlotFilled,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            HeightRequest = 50,
                            Aspect = Aspect.AspectFit,
                            Margin = new Thickness(-1, -1, -1, -6),
                            ErrorPlaceholder = "anonymous3.png",

                            Source = GetTeamRosterPopupVM().MyRoster.Rows[position - 1].HeadshotImageUrl
                        }, 1, 0);
                        gridStackLayoutParent.Children.Add(new StackLayout
                        {
                        }, 0, 0);

                        //now add the name, team and position elements
                        gridStackLayoutParent.Children.Add(new StackLayout
                        {
                            Orientation = StackOrientation.Vertical,
                            VerticalOptions = LayoutOptions.Center,
                            Spacing = 0,
                            Margin = new Thickness(16, 0, 0, 0),
                            Padding = new Thickness(0, 0, 0, 0),
                            IsVisible = GetTeamRosterPopupVM().MyRoster.Rows[position - 1].SlotFilled,
                            Children =
                        {
                            new StackLayout //horizontal stacklayout for player name, injury status and news icon
                            {
                                Orientation = StackOrientation.Horizontal,
                                Spacing = 0,
                                Margin = new Thickness(0, 0, 0, 0),
                                Padding = new Thickness(0, 0, 0, 0),
                                Children =
                                {
                                    new Label
                                    {
                                        // The name is copied from the row. Tapping it runs the
                                        // PlayerCardFromRosterCommand that GetTeamRosterPopupVM()
                                        // returns at build time, passing this row object as the
                                        // parameter.
                                        Text = GetTeamRosterPopupVM().MyRoster.Rows[position-1].FirstInitialAndLastName,
                                        TextColor = Color.White,
                                        Style = (Style)Application.Current.Resources["PlayerCardLink"],
                                        GestureRecognizers =
                                        {
                                           new TapGestureRecognizer()
                                           {
                                               Command = GetTeamRosterPopupVM().PlayerCardFromRosterCommand,
                                               CommandParameter = GetTeamRosterPopupVM().MyRoster.Rows[position - 1],
                                    }
                                        }
                                    },
                                    new Label //small red will be injury status
                                    {
                                        FontSize = 12,
                                        TextColor=Color.Red,
                                        Text = GetTeamRosterPopupVM().MyRoster.Rows[position-1].InjuryStatus,
                                        Margin = new Thickness(2, 0, 0, 4)
                                    },
                                    new Image
                                    {
                                        IsVisible = GetTeamRosterPopupVM().MyRoster.Rows[position-1].PlayerNews,
                                        Source = ImageSource.FromFile("icon_news.png"),
                                        HeightRequest = 16,
                                        VerticalOptions = LayoutOptions.Center,
                                        Margin = new Thickness(3, 1, 0, 0)
                                    }
                                }
                            },//end inner stacklayout for player name, injury status and news icon
                             new Label
                             {
                                 Style = (Style)Application.Current.Resources["TableData"],
                                 FontSize = 14,
                                 Text = GetTeamRosterPopupVM().MyRoster.Rows[position-1].NFLTeamAndPositionLabel,
                                 TextColor = Color.White,
                                 Margin = new Thickness(0,-3,0,0)
                             },
                             new StackLayout //horizontal stacklayout for bye week and week #
                             {
                                 Orientation = StackOrientation.Horizontal,
                                 Spacing = 0,
                                 Margin = new Thickness(0, -3, 0, 0),
                                 Padding = new Thickness(0, 0, 0, 0),
                                 Children =
                                 {
                                     new Label
                                     {
                                         // The label "Bye Week" is followed by the row's ByeWeek
                                         // turned to text with ToString(). That value comes from
                                         // the row's ByeWeek property as it stood when the row was
                                         // built.
                                         Text = "Bye Week",
                                         FontSize = 10,
                                         TextColor = (Color)Application.Current.Resources["Silver1"]
                                     },
                                     new Label
                                     {
                                         Text = GetTeamRosterPopupVM().MyRoster.Rows[position-1].ByeWeek.ToString(),
                                         FontSize = 10,
                                         TextColor = (Color)Application.Current.Resources["Silver1"],
                                         Margin = new Thickness(3, 0, 0, 0)
                                     }
                                 }
                             }//end  inner stacklayout for bye week and week #
                            }
                        }, 2, 0);


                        // Column 3, visible when ShowDraftPickInfo is true. Here the "ADP" heading
                        // sits above the value formatted with F1, the reverse of the order used in
                        // CreateRosterSlotTemplate.
                        gridStackLayoutParent.Children.Add(new StackLayout //ADP
                        {
                            Orientation = StackOrientation.Vertical,
                            Spacing = 0,
                            IsVisible = GetTeamRosterPopupVM().MyRoster.Rows[position-1].ShowDraftPickInfo,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                                {
                                    new Label
                                    {
                                        // The value label below uses ADP.ToString("F1"). A value
                                        // of 7.25 shows as "7.3" under the current culture's
                                        // number format.
                                        Text = "ADP",
                                        Style = (Style)Application.Current.Resources["TableData"],
                                        FontSize = 14,
                                        TextColor = (Color)Application.Current.Resources["Silver1"]
                                    },
                                    new Label
                                    {
                                        Text = GetTeamRosterPopupVM().MyRoster.Rows[position-1].ADP.ToString("F1"),

                                        Style = (Style)Application.Current.Resources["TableData"],
                                        FontSize = 14,
                                        TextColor = (Color)Application.Current.Resources["Silver1"]
                                    }
                                },
                            Margin = new Thickness(0, 0, 0, 0),
                        }, 3, 0);



                        // Column 4, visible under the same ShowDraftPickInfo flag as ADP. The
                        // "PICK" heading sits above the row's DraftedAtPick text.
                        gridStackLayoutParent.Children.Add(new StackLayout //Pick
                        {
                            Orientation = StackOrientation.Vertical,
                            Spacing = 0,
                            IsVisible = GetTeamRosterPopupVM().MyRoster.Rows[position - 1].ShowDraftPickInfo,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                                {
                                    new Label
                                    {
                                        Text = "PICK",
                                        Style = (Style)Application.Current.Resources["TableData"],
                                        FontSize = 14,
                                        TextColor = (Color)Application.Current.Resources["Silver1"]
                                    },
                                    new Label
                                    {
                                        Text = GetTeamRosterPopupVM().MyRoster.Rows[position-1].DraftedAtPick,
                                        Style = (Style)Application.Current.Resources["TableData"],
                                        FontSize = 14,
                                        TextColor = (Color)Application.Current.Resources["Silver1"]
                                    }
                                },
                            Margin = new Thickness(0, 0, 0, 0),
                        }, 4, 0);




                        // Also placed in column 3, visible under ShowProjectionsInfo. It therefore
                        // takes the ADP cell's place when draft info is hidden, and overlaps it
                        // when both flags are true.
                        gridStackLayoutParent.Children.Add(new StackLayout //projections
                        {
                            Orientation = StackOrientation.Vertical,
                            Spacing = 0,
                            IsVisible = GetTeamRosterPopupVM().MyRoster.Rows[position-1].ShowProjectionsInfo,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                                {
                                    new Label
                                    {
                                        // Three values are stacked in one column: the projected
                                        // points label, AvgFP with one decimal place, and the
                                        // row's own ProjHeading. The template instead takes the
                                        // heading from the page and puts AvgFP in column 4.
                                        Text = GetTeamRosterPopupVM().MyRoster.Rows[position-1].ProjectedFantasyPointsLabel,
                                        Style = (Style)Application.Current.Resources["TableData"],
                                        FontSize = 14,
                                        TextColor = (Color)Application.Current.Resources["Silver1"]
                                    },
                                    new Label
                                    {
                                        Text = GetTeamRosterPopupVM().MyRoster.Rows[position-1].AvgFP.ToString("F1"),
                                        Style = (Style)Application.Current.Resources["TableData"],
                                        FontSize = 14,
                                        TextColor = (Color)Application.Current.Resources["Silver1"]
                                    },
                                    new Label
                                    {
                                        Text = GetTeamRosterPopupVM().MyRoster.Rows[position-1].ProjHeading,
                                        Style = (Style)Application.Current.Resources["TableData"],
                                        FontSize = 14,
                                        TextColor = (Color)Application.Current.Resources["Silver1"]
                                    }
                                },
                            Margin = new Thickness(0, 0, 0, 0),
                        }, 3, 0);


                        // This "Empty" label is placed only in column 1, the headshot cell, and is
                        // visible when SlotEmpty is true. The headshot in that cell is hidden when
                        // SlotFilled is false.
                        gridStackLayoutParent.Children.Add(new Label
                        {
                            Style = (Style)Application.Current.Resources["TableData"],
                            FontSize = 14,
                            Text = "Empty",
                            IsVisible = GetTeamRosterPopupVM().MyRoster.Rows[position-1].SlotEmpty
                        }, 1, 0);

                        // Nothing is placed in the 3-unit second row here, so that row is left as
                        // a blank gap between rows.
                        viewCell.View = gridStackLayoutParent;
                        // The grid's context is set to the row. Every child above holds copied
                        // values rather than bindings, so this does not refresh them when the row
                        // changes.
                        viewCell.View.BindingContext = GetTeamRosterPopupVM().MyRoster.Rows[position - 1];
                        return viewCell;
                    });

                    // A ViewCell is a Cell, not a View, and is hosted only by list and table
                    // views. Its View is therefore taken out and wrapped in a ContentView and
                    // StackLayout so it can sit in a plain StackLayout. The ViewCell object itself
                    // is then discarded.
                    stackLayout.Children.Add(new ContentView
                    {
                        IsVisible = true,
                        Content = new StackLayout
                        {
                            Children =
                        {
                            (dataViewCell.CreateContent() as ViewCell).View
                        }
                        }
                    });

                }

                // This await finishes at once, so the method runs from start to end in the single
                // main-thread call it was posted to.
                await Task.CompletedTask;
            }
            catch (Exception)
            {
            }

        }

    }
    /// <summary>
    /// Gives the page a BindingContext whose MyRoster is the roster that AddRosterTableViews and
    /// the constructor's binding read from.
    /// </summary>
    public class TeamRosterForPopupVM
    {
        public TeamRosterForPopupVM()
        {
            // Reads the static once, when the object is built. Assigning
            // TeamRosterVM.RosterForPopup afterwards does not change this instance's MyRoster.
            MyRoster = Guillotine.ViewModels.TeamRosterVM.RosterForPopup;
        }
        /// <summary>
        /// The class implements no change notification, so assigning MyRoster after construction
        /// does not update bindings that already read it.
        /// </summary>
        public TeamRosterForPopupVM_Roster MyRoster { get; set; }

    }
}
