/*
 * Builds in code the card that shows one league in the contest lobby, with theme-aware shadow,
 * border and background, and a vertical stack holding a draft-start pill, a row of icon pills, the
 * prize pool, an owned/total team counter and an ENTER button. LoadLeagueTemplate assembles the
 * tree, while CreateIconFrame and CreateCounterLabel build its repeated pieces. SetThemeResource
 * and LookupResource turn resource keys into values, looking in the page's resources first and
 * then the application's. Most bindings read from the card's own binding context; only the
 * button's command is read from the page's binding context.
 */
namespace Guillotine.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.PancakeView;
    using Xamarin.Forms.Xaml;

    public partial class ContestLobbyPage : Xamarin.Forms.ContentPage {

        /// <summary>
        /// Each call builds a new, unbound card and returns it as object. Paths such as
        /// DraftStartDetails resolve only once a binding context is set on the card, against
        /// whatever object that context is.
        /// </summary>
        private object LoadLeagueTemplate() {
            var card = new PancakeView {
                Padding = new Thickness(6, 6, 6, 6),
                CornerRadius = new CornerRadius(5, 5, 5, 5)
            };

            // The extension gets its theme colour before ProvideValue runs, so the shadow value
            // handed to the card is built after the colour is set. ProvideValue is called with a
            // null service provider because there is no XAML context here.
            var shadow = new ShadowMarkupExtension { Offset = new Point(0, 10) };
            SetThemeResource(shadow, ShadowMarkupExtension.ColorProperty, "SystemGrayLight", "SystemGrayDark");
            card.SetValue(PancakeView.ShadowProperty, ((IMarkupExtension)shadow).ProvideValue(null));

            // The border follows the same order as the shadow: set the colour, then produce the
            // value.
            var border = new BorderMarkupExtension { Thickness = 5 };
            SetThemeResource(border, BorderMarkupExtension.ColorProperty, "BackgroundColorLight", "BackgroundColorDark");
            card.SetValue(PancakeView.BorderProperty, ((IMarkupExtension)border).ProvideValue(null));

            SetThemeResource(card, VisualElement.BackgroundColorProperty, "SystemGray4Light", "SystemGray4Dark");

            var content = new StackLayout {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            // The style is cast straight to Style, so a resource under "TableData" of any other
            // type throws InvalidCastException.
            var draftStartLabel = new Label {
                Style = (Style)LookupResource("TableData"),
                FontSize = 13,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            draftStartLabel.SetBinding(Label.TextProperty, "DraftStartDetails");
            SetThemeResource(draftStartLabel, Label.TextColorProperty, "TextColorLight", "TextColorDark");

            var draftStartFrame = new Frame {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(9, 0, 9, 0),
                Margin = new Thickness(5, 0, 0, 0),
                CornerRadius = 12,
                Content = draftStartLabel
            };
            Grid.SetColumn(draftStartFrame, 1);
            SetThemeResource(draftStartFrame, VisualElement.BackgroundColorProperty, "BackgroundColorLight", "BackgroundColorLight");
            content.Children.Add(draftStartFrame);

            // One fixed 29-unit row and three auto-width columns. Each icon frame picks its column
            // inside CreateIconFrame. The first frame hugs the right with a 5-unit right margin
            // and the others hug the left with 5-unit left margins, so the pills leave a 10-unit
            // gap between them.
            var iconGrid = new Grid {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                ColumnSpacing = 0,
                Margin = new Thickness(0, 5, 0, 5),
                RowDefinitions = {
                    new RowDefinition { Height = 29 }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            iconGrid.Children.Add(CreateIconFrame(0, LayoutOptions.End, new Thickness(0, 0, 5, 0), "DraftIconSource"));
            iconGrid.Children.Add(CreateIconFrame(1, LayoutOptions.Start, new Thickness(5, 0, 0, 0), "PlayoffFormatIconSource"));
            iconGrid.Children.Add(CreateIconFrame(2, LayoutOptions.Start, new Thickness(5, 0, 0, 0), "PlayoffFormatIconSource"));
            content.Children.Add(iconGrid);

            var prizePoolLabel = new Label {
                Margin = new Thickness(0, 2, 0, 0),
                FontFamily = "SpaceGroteskBold",
                FontSize = 16,
                VerticalOptions = LayoutOptions.Center
            };
            prizePoolLabel.SetBinding(Label.TextProperty, "PrizePoolDescription");
            content.Children.Add(prizePoolLabel);

            // With NumberOfOwnedTeams = 3 and NumberOfTeams = 10, the row reads "3/10". Spacing 1
            // keeps the three labels close together.
            var teamCounter = new StackLayout {
                Spacing = 1,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start
            };

            // The text colours are bound to properties on the item, not looked up as resources, so
            // each league can colour its own counter.
            var ownedTeamsLabel = CreateCounterLabel("TeamCounterColor");
            ownedTeamsLabel.SetBinding(Label.TextProperty, "NumberOfOwnedTeams");
            teamCounter.Children.Add(ownedTeamsLabel);

            var separatorLabel = CreateCounterLabel("TeamOfCounterColor");
            separatorLabel.Text = "/";
            teamCounter.Children.Add(separatorLabel);

            var totalTeamsLabel = CreateCounterLabel("TeamCounterColor");
            totalTeamsLabel.SetBinding(Label.TextProperty, "NumberOfTeams");
            teamCounter.Children.Add(totalTeamsLabel);

            content.Children.Add(teamCounter);

            var enterButton = new Button {
                Text = "ENTER",
                Style = (Style)LookupResource("BlueButton"),
                FontSize = 16,
                Padding = new Thickness(0, 8, 0, 8),
                Margin = new Thickness(0, 10, 0, 16)
            };
            // Setting source to the page makes the path start at the page, so the command comes
            // from the page's view model and not from the league item.
            enterButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.LeagueTappedCommand", source: this));
            // The "." path passes the card's own binding context, the league item, to the
            // page-level command as its parameter.
            enterButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            content.Children.Add(enterButton);

            card.Content = content;
            return card;
        }

        /// <summary>
        /// The image source is bound by the property name given in sourcePath, so a caller chooses
        /// which item property supplies the icon.
        /// </summary>
        private Frame CreateIconFrame(int column, LayoutOptions horizontalOptions, Thickness margin, string sourcePath) {
            var icon = new Image {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(0, 7, 0, 7)
            };
            icon.SetBinding(Image.SourceProperty, sourcePath);

            var frame = new Frame {
                HorizontalOptions = horizontalOptions,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(9, 0, 9, 0),
                Margin = margin,
                CornerRadius = 12,
                Content = icon
            };
            Grid.SetColumn(frame, column);
            SetThemeResource(frame, VisualElement.BackgroundColorProperty, "BackgroundColorLight", "BackgroundColorLight");
            return frame;
        }

        /// <summary>
        /// Only the text colour is bound here; each caller sets the text or binds it after the
        /// label is returned.
        /// </summary>
        private static Label CreateCounterLabel(string colorPath) {
            var label = new Label {
                FontSize = 13,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            label.SetBinding(Label.TextColorProperty, colorPath);
            return label;
        }

        /// <summary>
        /// Both keys are resolved right away, so a missing key throws at build time even for the
        /// theme not in use. SetOnAppTheme then applies the value for the current theme and
        /// switches it when the app theme changes.
        /// </summary>
        private void SetThemeResource(BindableObject target, BindableProperty property, string lightKey, string darkKey) {
            target.SetOnAppTheme(property, LookupResource(lightKey), LookupResource(darkKey));
        }

        /// <summary>
        /// Page-level resources win over application resources with the same key. If neither has
        /// the key, the application dictionary's indexer throws KeyNotFoundException.
        /// </summary>
        private object LookupResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
