/*
 * Builds, in code, the card that shows one trade offer on the trade landing page. Labels, lists
 * and visibility flags bind by plain path to the card's own binding context, which is expected to
 * be a single offer. Commands bind through the page's BindingContext instead (source: this) and
 * pass the card's context as the parameter, so one page-level command serves every card.
 * FindResource supplies colours and styles, looking in the page's dictionary before the
 * application's. The card is a three-column grid: received players on the left, a round trade icon
 * in the middle and offered players on the right, with rows below for FAAB, the drop list, a
 * separator and the action buttons.
 */
using System;
using FFImageLoading;
using FFImageLoading.Cache;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Syncfusion.SfPicker.XForms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class TradeLandingPage : ContentPage
    {
        /// <summary>
        /// InitializeComponent loads the XAML half of the page, including any page-level Resources.
        /// FindResource can only find page entries after this has run.
        /// </summary>
        public TradeLandingPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the page's own resource for the key when one exists, otherwise the
        /// application-wide one. For example, FindResource&lt;Color&gt;("Silver1") uses a
        /// page-defined Silver1 over the app's. The cast is unchecked, so a key whose value is not
        /// a T throws InvalidCastException.
        /// </summary>
        private T FindResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            // There is no default value here: a key missing from both dictionaries fails at this
            // indexer instead of returning null.
            return (T)Application.Current.Resources[key];
        }

        // Card shown for a single trade offer.
        private View CreateTradeOfferView()
        {
            // Outer wrapper returned to the caller. Its 10-unit side and bottom padding keeps
            // neighbouring cards apart, with no gap at the top.
            var container = new StackLayout
            {
                Spacing = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 0, 10, 10)
            };

            // The gradient runs diagonally from the bottom-left corner (0,1) to the top-right
            // (1,0). Because the first stop sits at 0.1, the first tenth of that diagonal is solid
            // first colour before blending toward the second.
            var card = new Frame
            {
                BorderColor = Color.FromHex("#294367"),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 10,
                Margin = new Thickness(0),
                Padding = new Thickness(10),
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(0, 1),
                    EndPoint = new Point(1, 0),
                    GradientStops =
                    {
                        new GradientStop(Color.FromHex("#182946"), 0.1f),
                        new GradientStop(Color.FromHex("#26395C"), 1f)
                    }
                }
            };

            // Rows: 0 team names, 1 "You Get"/"You Give", 2 player lists (takes the remaining
            // height), 3 FAAB and drop info (sized to content), 4 separator, 5 actions. The
            // 44-wide middle column holds the trade icon, whose circle is also 44 high.
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = 26 },
                    new RowDefinition { Height = 26 },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = 7 },
                    new RowDefinition { Height = 54 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 44 },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            // Team names
            var header = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            // Row 0 spans all three columns so both team names share the full card width.
            Grid.SetRow(header, 0);
            Grid.SetColumnSpan(header, 3);

            var offeringTeamLabel = new Label
            {
                Padding = new Thickness(5, 5, 5, 0),
                IsVisible = true,
                TextColor = FindResource<Color>("Silver1"),
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap
            };
            // Path bindings like this resolve against the card's binding context, not the page's,
            // so the caller must assign one offer per card.
            offeringTeamLabel.SetBinding(Label.TextProperty, "TradeOfferingTeamLabel");
            header.Children.Add(offeringTeamLabel);

            var otherTeamLabel = new Label
            {
                Padding = new Thickness(5, 5, 5, 0),
                IsVisible = true,
                TextColor = FindResource<Color>("Silver1"),
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            otherTeamLabel.SetBinding(Label.TextProperty, "OtherTeamInTradeLabel");
            header.Children.Add(otherTeamLabel);
            grid.Children.Add(header);

            var youGetLabel = new Label
            {
                Text = "You Get",
                Padding = new Thickness(5, 5, 5, 0),
                TextColor = FindResource<Color>("Silver2"),
                FontSize = 14
            };
            // The "You Get" heading sits in column 0 above the received-players list. "You Give"
            // sits in column 2 above the offered list, mirroring it with right alignment.
            Grid.SetRow(youGetLabel, 1);
            Grid.SetColumn(youGetLabel, 0);
            grid.Children.Add(youGetLabel);

            var youGiveLabel = new Label
            {
                Text = "You Give",
                Padding = new Thickness(5, 5, 5, 0),
                TextColor = FindResource<Color>("Silver2"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(youGiveLabel, 1);
            Grid.SetColumn(youGiveLabel, 2);
            grid.Children.Add(youGiveLabel);

            // Players received
            var receivedPlayers = new FlexLayout
            {
                Direction = FlexDirection.Row,
                FlowDirection = FlowDirection.LeftToRight,
                JustifyContent = FlexJustify.Start,
                Wrap = FlexWrap.Wrap,
                AlignItems = FlexAlignItems.Start,
                AlignContent = FlexAlignContent.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            // Both player lists bind HeightRequest to the same property, so the left and right
            // columns get the same height.
            receivedPlayers.SetBinding(VisualElement.HeightRequestProperty, "FlexLayoutHeightRequest");
            Grid.SetRow(receivedPlayers, 2);
            Grid.SetColumn(receivedPlayers, 0);
            // BindableLayout creates one child per item in this collection from the template, and
            // each child takes the item as its context. Wrap lets several players flow onto more
            // lines inside the fixed height.
            receivedPlayers.SetBinding(BindableLayout.ItemsSourceProperty, "PlayersReceivedByUsersTeam");
            // Each list gets its own template instance from CreateTradedPlayerTemplate rather than
            // sharing one object.
            BindableLayout.SetItemTemplate(receivedPlayers, CreateTradedPlayerTemplate());
            grid.Children.Add(receivedPlayers);

            var receivedInfo = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(receivedInfo, 3);
            Grid.SetColumn(receivedInfo, 0);

            var receivedFaabLabel = new Label
            {
                Padding = new Thickness(0, 10, 0, 0),
                IsVisible = true,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var receivedFaabText = new FormattedString();
            receivedFaabText.Spans.Add(new Span { Text = "FAAB: " });
            var receivedFaabSpan = new Span { FontAttributes = FontAttributes.Bold, FontSize = 14 };
            // "{0:C0}" formats the value as currency with no decimals in the current culture. For
            // example, 25 is shown as "$25" under en-US.
            receivedFaabSpan.SetBinding(Span.TextProperty, new Binding("FAABDollarsReceivedByUsersTeam", stringFormat: "{0:C0}"));
            receivedFaabText.Spans.Add(receivedFaabSpan);
            receivedFaabLabel.FormattedText = receivedFaabText;
            receivedInfo.Children.Add(receivedFaabLabel);

            // Players to drop
            var dropGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 10, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 40 }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            // The whole drop section, including its edit button, appears only while ShowDropList
            // is true.
            dropGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowDropList");

            var dropLabel = new Label { FontSize = 14 };
            // The drop text spans both rows of column 0. The 40-wide edit button occupies only row
            // 0 of column 1, so long text can grow downward beside it.
            Grid.SetRowSpan(dropLabel, 2);
            Grid.SetColumn(dropLabel, 0);
            var dropText = new FormattedString();
            dropText.Spans.Add(new Span { Text = "Dropping: " });
            var dropSpan = new Span { FontAttributes = FontAttributes.Bold, FontSize = 14 };
            dropSpan.SetBinding(Span.TextProperty, new Binding("DropListLabel", stringFormat: "{0:C0}"));
            dropText.Spans.Add(dropSpan);
            dropLabel.FormattedText = dropText;
            dropGrid.Children.Add(dropLabel);

            var editDropFrame = new Frame
            {
                BackgroundColor = FindResource<Color>("BlueBackground"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(12),
                CornerRadius = 20
            };
            Grid.SetColumn(editDropFrame, 1);
            Grid.SetRow(editDropFrame, 0);

            var editDropTap = new TapGestureRecognizer();
            // With source: this, the path starts at the page, so EditDropListCommand comes from
            // the page's view model. The "." parameter is the card's own context, meaning the
            // offer being edited.
            editDropTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditDropListCommand", source: this));
            // The frame's tap recognizer and the image button below bind the same command and
            // parameter. Tapping either the frame's padding or the icon itself starts the same
            // edit.
            editDropTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            editDropFrame.GestureRecognizers.Add(editDropTap);

            var editDropButton = new ImageButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = "icon_faab_edit.png",
                BackgroundColor = Color.Transparent
            };
            editDropButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.EditDropListCommand", source: this));
            editDropButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            editDropFrame.Content = editDropButton;
            dropGrid.Children.Add(editDropFrame);

            receivedInfo.Children.Add(dropGrid);
            grid.Children.Add(receivedInfo);

            // Trade icon
            var tradeIconGrid = new Grid
            {
                Margin = new Thickness(0),
                RowDefinitions =
                {
                    new RowDefinition { Height = 44 },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            // The icon sits in the middle column of the player-list row. Its inner grid pins the
            // 44-high circle to the top, and the remaining star row absorbs the extra height.
            Grid.SetRow(tradeIconGrid, 2);
            Grid.SetColumn(tradeIconGrid, 1);

            // A corner radius of 22 is half of the 44-unit cell, which makes the frame a circle.
            // The named style supplies the rest of its look.
            var tradeIconFrame = new Frame
            {
                CornerRadius = 22,
                Style = FindResource<Style>("PlayerImageCircleFrame")
            };
            tradeIconFrame.BorderColor = Color.FromHex("#0E294A");
            Grid.SetRow(tradeIconFrame, 0);
            Grid.SetColumn(tradeIconFrame, 0);
            tradeIconGrid.Children.Add(tradeIconFrame);

            // A 13-unit margin on every side leaves the icon 44 − 2×13 = 18 units square inside
            // the circle.
            var tradeIcon = new Image
            {
                Source = "icon_trade.png",
                Margin = new Thickness(13),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(tradeIcon, 0);
            Grid.SetColumn(tradeIcon, 0);
            tradeIconGrid.Children.Add(tradeIcon);
            grid.Children.Add(tradeIconGrid);

            // Players offered
            var offeredPlayers = new FlexLayout
            {
                Direction = FlexDirection.Row,
                FlowDirection = FlowDirection.LeftToRight,
                JustifyContent = FlexJustify.End,
                Wrap = FlexWrap.Wrap,
                AlignItems = FlexAlignItems.Start,
                AlignContent = FlexAlignContent.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            offeredPlayers.SetBinding(VisualElement.HeightRequestProperty, "FlexLayoutHeightRequest");
            Grid.SetRow(offeredPlayers, 2);
            Grid.SetColumn(offeredPlayers, 2);
            offeredPlayers.SetBinding(BindableLayout.ItemsSourceProperty, "PlayersOfferedByUsersTeam");
            BindableLayout.SetItemTemplate(offeredPlayers, CreateTradedPlayerTemplate());
            grid.Children.Add(offeredPlayers);

            var offeredInfo = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(offeredInfo, 3);
            Grid.SetColumn(offeredInfo, 2);

            var offeredFaabLabel = new Label
            {
                Padding = new Thickness(0, 10, 0, 0),
                IsVisible = true,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            var offeredFaabText = new FormattedString();
            offeredFaabText.Spans.Add(new Span { Text = "FAAB: " });
            var offeredFaabSpan = new Span { FontAttributes = FontAttributes.Bold, FontSize = 14 };
            offeredFaabSpan.SetBinding(Span.TextProperty, new Binding("FAABDollarsOfferedByUsersTeam", stringFormat: "{0:C0}"));
            offeredFaabText.Spans.Add(offeredFaabSpan);
            offeredFaabLabel.FormattedText = offeredFaabText;
            offeredInfo.Children.Add(offeredFaabLabel);
            grid.Children.Add(offeredInfo);

            // The -10 side margins cancel the card's 10-unit padding, so the line reaches the
            // frame's edges. Its 3 + 1 + 3 height fills the 7-unit row exactly.
            var separator = new BoxView
            {
                Margin = new Thickness(-10, 3, -10, 3),
                BackgroundColor = FindResource<Color>("SeparatorNavy"),
                HeightRequest = 1
            };
            Grid.SetRow(separator, 4);
            Grid.SetColumnSpan(separator, 3);
            grid.Children.Add(separator);

            // Actions
            var actions = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 0, 5, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            // Actions take the 54-unit bottom row across all three columns. Inside it, two equal
            // columns hold accept on the left and reject on the right.
            Grid.SetRow(actions, 5);
            Grid.SetColumnSpan(actions, 3);

            var acceptFrame = new Frame
            {
                BackgroundColor = FindResource<Color>("BlueBackground"),
                BorderColor = FindResource<Color>("Green3"),
                CornerRadius = 20,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 5, 10, 5),
                Padding = new Thickness(5)
            };
            Grid.SetRow(acceptFrame, 0);
            Grid.SetColumn(acceptFrame, 0);
            // Accept has no Command. It is triggered only by the long-press effect, which is
            // attached to the frame, its stack and both labels. That way pressing anywhere on the
            // button area, including over the text, starts the hold.
            acceptFrame.SetBinding(VisualElement.IsVisibleProperty, "ShowAcceptButton");
            SetAcceptLongPress(acceptFrame);

            var acceptContent = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            SetAcceptLongPress(acceptContent);

            var acceptLabel = new Label
            {
                Text = "Accept",
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            SetAcceptLongPress(acceptLabel);
            acceptContent.Children.Add(acceptLabel);

            var pressAndHoldLabel = new Label
            {
                Text = "(press and hold)",
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            SetAcceptLongPress(pressAndHoldLabel);
            acceptContent.Children.Add(pressAndHoldLabel);

            acceptFrame.Content = acceptContent;
            actions.Children.Add(acceptFrame);

            var rejectButton = new Button
            {
                Text = "Reject",
                Margin = new Thickness(5, 0, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Style = FindResource<Style>("BlueOutlineButton")
            };
            Grid.SetRow(rejectButton, 0);
            Grid.SetColumn(rejectButton, 1);
            // Like the other actions, reject calls a page-level command with the offer as its
            // parameter. Its visibility is controlled separately by ShowRejectButton.
            rejectButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.RejectTradeCommand", source: this));
            rejectButton.SetBinding(Button.CommandParameterProperty, ".");
            rejectButton.SetBinding(VisualElement.IsVisibleProperty, "ShowRejectButton");
            actions.Children.Add(rejectButton);

            var withdrawButton = new Button
            {
                Text = "Withdraw Trade",
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Style = FindResource<Style>("BlueOutlineButton")
            };
            // Withdraw spans both action columns, occupying the same cells as accept and reject.
            // Which buttons appear depends entirely on the three Show…Button flags.
            Grid.SetRow(withdrawButton, 0);
            Grid.SetColumn(withdrawButton, 0);
            Grid.SetColumnSpan(withdrawButton, 2);
            withdrawButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.WithdrawTradeCommand", source: this));
            withdrawButton.SetBinding(Button.CommandParameterProperty, ".");
            withdrawButton.SetBinding(VisualElement.IsVisibleProperty, "ShowWithdrawButton");
            actions.Children.Add(withdrawButton);

            grid.Children.Add(actions);

            // Nothing binds the card's context here. Whoever places the returned view must give it
            // an offer as BindingContext for the path bindings to resolve.
            card.Content = grid;
            container.Children.Add(card);
            return container;
        }

        /// <summary>
        /// Attaches the accept action as a long press to the given element. The command comes from
        /// the page's BindingContext, and the parameter is the element's own context, which the
        /// card's children inherit from the offer.
        /// </summary>
        private void SetAcceptLongPress(BindableObject element)
        {
            element.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("BindingContext.AcceptTradeCommand", source: this));
            element.SetBinding(TouchEffect.LongPressCommandParameterProperty, ".");
            // The duration is in milliseconds, so the user must hold for two seconds before
            // AcceptTradeCommand runs. This matches the "(press and hold)" hint shown under
            // "Accept".
            element.SetValue(TouchEffect.LongPressDurationProperty, 2000);
        }
    }
}
