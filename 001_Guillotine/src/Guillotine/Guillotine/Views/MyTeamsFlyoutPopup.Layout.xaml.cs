/*
 * Builds the flyout popup's whole layout in code and binds every control by property path to the
 * page's binding context, whose member names come from MyTeamsFlyoutPopupViewModel. The
 * constructor loads the XAML part and then calls InitializeLayout. InitializeLayout stacks a
 * header, an ad banner carousel, a renewals button, a league search bar, four collapsible team
 * sections and five menu rows inside one scroll view. CreateTeamSection and CreateMenuRow are
 * factories that repeat one pattern per section or row, taking the title and the binding paths as
 * strings. The view model handles all behaviour through the commands bound here.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using MvvmHelpers;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTeamsFlyoutPopup : PopupPage
    {
        public MyTeamsFlyoutPopup()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that the Content and behaviors set here come after
            // anything the XAML part sets, and are not replaced by it.
            InitializeLayout();
        }

        private void InitializeLayout()
        {
            // Appearing is raised each time the popup is shown, so the bound PageAppearingCommand
            // runs on every display, not only when the page is built.
            var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(MyTeamsFlyoutPopupViewModel.PageAppearingCommand));
            Behaviors.Add(appearingBehavior);

            var userNameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // Nested path: it resolves UserFullName on the object held in FlyoutVM, so the label
            // updates only if that inner object raises its own change notification.
            userNameLabel.SetBinding(Label.TextProperty, nameof(MyTeamsFlyoutPopupViewModel.FlyoutVM) + "." + nameof(MyTeamsFlyoutViewModel.UserFullName));

            var closeButton = new Button { Text = "Close" };
            closeButton.SetBinding(Button.CommandProperty, nameof(MyTeamsFlyoutPopupViewModel.CloseCommand));

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { userNameLabel, closeButton }
            };

            // Setting IndicatorView links the indicator dots to the carousel's current position,
            // so they follow swipes with no extra binding.
            BannerCarouselView = new CarouselView { ItemTemplate = CreateBannerAdTemplate() };
            BannerCarouselView.SetBinding(ItemsView.ItemsSourceProperty, nameof(MyTeamsFlyoutPopupViewModel.BannerItems));
            MainCarouselIndicator = new IndicatorView { HorizontalOptions = LayoutOptions.Center };
            BannerCarouselView.IndicatorView = MainCarouselIndicator;

            var bannerLayout = new StackLayout
            {
                Children = { BannerCarouselView, MainCarouselIndicator }
            };
            // Visibility is bound on the wrapping stack rather than on the carousel, so one flag
            // hides the carousel and its indicator together.
            bannerLayout.SetBinding(IsVisibleProperty, nameof(MyTeamsFlyoutPopupViewModel.ShowAdBanner));

            var renewalsButton = new Button { Text = "Renewals" };
            renewalsButton.SetBinding(Button.CommandProperty, nameof(MyTeamsFlyoutPopupViewModel.RenewalsCommand));
            renewalsButton.SetBinding(IsVisibleProperty, nameof(MyTeamsFlyoutPopupViewModel.UserHasRenewablePrivateLeagues));

            var leagueSearchBar = new SearchBar { Placeholder = "Search leagues" };
            // TwoWay makes typing write back into LeagueSearchText. SearchCommand fires only when
            // the user submits, while the TextChanged behavior below fires on every edit, so the
            // view model hears about both.
            leagueSearchBar.SetBinding(SearchBar.TextProperty, nameof(MyTeamsFlyoutPopupViewModel.LeagueSearchText), BindingMode.TwoWay);
            leagueSearchBar.SetBinding(SearchBar.SearchCommandProperty, nameof(MyTeamsFlyoutPopupViewModel.LeagueSearchCommand));
            var textChangedBehavior = new EventToCommandBehavior { EventName = nameof(SearchBar.TextChanged) };
            textChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(MyTeamsFlyoutPopupViewModel.LeagueSearchTextChangedCommand));
            leagueSearchBar.Behaviors.Add(textChangedBehavior);

            // Each call passes binding paths as strings. A misspelled path does not fail at build
            // time; the control just stays empty, which is why nameof is used.
            var draftNotCompleteSection = CreateTeamSection(
                "Drafts Not Complete",
                nameof(MyTeamsFlyoutPopupViewModel.ShowHideDraftsNotCompleteLeagueTeamsCommand),
                nameof(MyTeamsFlyoutPopupViewModel.DraftNotCompleteLeaguesNavigationIconSource),
                nameof(MyTeamsFlyoutPopupViewModel.ShowDraftNotCompleteLeagueTeams),
                nameof(MyTeamsFlyoutPopupViewModel.VisibleDraftNotCompleteLeagueTeams));

            var publicSection = CreateTeamSection(
                "Public Leagues",
                nameof(MyTeamsFlyoutPopupViewModel.ShowHidePublicLeagueTeamsCommand),
                nameof(MyTeamsFlyoutPopupViewModel.PublicLeaguesNavigationIconSource),
                nameof(MyTeamsFlyoutPopupViewModel.ShowPublicLeagueTeams),
                nameof(MyTeamsFlyoutPopupViewModel.VisiblePublicLeagueTeams));

            var privateSection = CreateTeamSection(
                "Private Leagues",
                nameof(MyTeamsFlyoutPopupViewModel.ShowHidePrivateLeagueTeamsCommand),
                nameof(MyTeamsFlyoutPopupViewModel.PrivateLeaguesNavigationIconSource),
                nameof(MyTeamsFlyoutPopupViewModel.ShowPrivateLeagueTeams),
                nameof(MyTeamsFlyoutPopupViewModel.VisiblePrivateLeagueTeams));

            // Passing null for the visibility path skips that binding, so the graveyard list is
            // never hidden by a flag, even though its header still binds a toggle command.
            var graveyardSection = CreateTeamSection(
                "Graveyard",
                nameof(MyTeamsFlyoutPopupViewModel.ShowHideGraveyardTeamsCommand),
                nameof(MyTeamsFlyoutPopupViewModel.GraveyardNavigationIconSource),
                null,
                nameof(MyTeamsFlyoutPopupViewModel.VisibleGraveyardTeams));

            // Each row binds both of its buttons to the named command.
            var joinPublicLeagueRow = CreateMenuRow("Join Public League", nameof(MyTeamsFlyoutPopupViewModel.JoinPublicLeagueCommand));
            var joinPrivateLeagueRow = CreateMenuRow("Join Private League", nameof(MyTeamsFlyoutPopupViewModel.JoinPrivateLeagueCommand));
            var accountSettingsRow = CreateMenuRow("Account Settings", nameof(MyTeamsFlyoutPopupViewModel.AccountSettingsCommand));
            var helpRow = CreateMenuRow("Help", nameof(MyTeamsFlyoutPopupViewModel.HelpCommand));
            var signOutRow = CreateMenuRow("Sign Out", nameof(MyTeamsFlyoutPopupViewModel.SignOutCommand));

            // The ScrollView lets the long stack scroll on small screens. The order of Children is
            // the top-to-bottom order on screen.
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        header,
                        bannerLayout,
                        renewalsButton,
                        leagueSearchBar,
                        draftNotCompleteSection,
                        publicSection,
                        privateSection,
                        graveyardSection,
                        joinPublicLeagueRow,
                        joinPrivateLeagueRow,
                        accountSettingsRow,
                        helpRow,
                        signOutRow
                    }
                }
            };
        }

        /// <summary>
        /// Builds one section: a header row with the title and a 16x16 icon bound to
        /// iconSourcePath, and below it a CollectionView bound to teamsPath. Tapping anywhere on
        /// the header runs the command at toggleCommandPath. The list's IsVisible is bound only
        /// when showTeamsPath is not null. All paths resolve against the binding context the
        /// section inherits from the page.
        /// </summary>
        private View CreateTeamSection(string title, string toggleCommandPath, string iconSourcePath, string showTeamsPath, string teamsPath)
        {
            var titleLabel = new Label
            {
                Text = title,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            var icon = new Image { WidthRequest = 16, HeightRequest = 16 };
            icon.SetBinding(Image.SourceProperty, iconSourcePath);

            var sectionHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { titleLabel, icon }
            };
            // The gesture is attached to the whole header stack, so a tap on the title or on the
            // icon both count.
            var toggleTap = new TapGestureRecognizer();
            toggleTap.SetBinding(TapGestureRecognizer.CommandProperty, toggleCommandPath);
            sectionHeader.GestureRecognizers.Add(toggleTap);

            // The DataTemplate factory runs once per realized item, so each item gets its own
            // fresh cell view from CreateTeamCell.
            var teams = new CollectionView { ItemTemplate = new DataTemplate(() => CreateTeamCell().View) };
            teams.SetBinding(ItemsView.ItemsSourceProperty, teamsPath);
            if (showTeamsPath != null)
                teams.SetBinding(IsVisibleProperty, showTeamsPath);

            return new StackLayout
            {
                Children = { sectionHeader, teams }
            };
        }

        /// <summary>
        /// Static because it reads no page state. Both buttons bind to the same command path, so
        /// tapping the text or the "&gt;" arrow does the same thing.
        /// </summary>
        private static View CreateMenuRow(string text, string commandPath)
        {
            var textButton = new Button
            {
                Text = text,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            textButton.SetBinding(Button.CommandProperty, commandPath);

            var arrowButton = new Button { Text = ">" };
            arrowButton.SetBinding(Button.CommandProperty, commandPath);

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { textButton, arrowButton }
            };
        }
    }
}
