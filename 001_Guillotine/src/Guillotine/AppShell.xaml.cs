/*
 * Sets up the app's Shell: it loads the XAML-defined layout, turns off the flyout, and maps string
 * route names to page types so that Shell navigation by name can open those pages. Before each
 * navigation it closes any open flyout. When the user switches to another shell item, it also pops
 * every tab's pushed pages back to that tab's root page.
 */
using Guillotine.Views;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Guillotine
{
    public partial class AppShell : Xamarin.Forms.Shell
    {
        /// <summary>
        /// Must be called before any navigation that uses one of these route names.
        /// InitializeComponent runs first so that elements declared in the XAML, such as tabs,
        /// exist before the Shell is configured.
        /// </summary>
        public AppShell()
        {
            InitializeComponent();

            // With the flyout disabled, top-level movement goes through the items in the XAML, and
            // the other pages are reached by the routes below.
            FlyoutBehavior = FlyoutBehavior.Disabled;

            // Each route name is the same as its page class name. Navigating to a name that is not
            // registered here does not resolve to one of these pages, so a new page needs its own
            // line.
            Routing.RegisterRoute("LoginPage", typeof(LoginPage));
            Routing.RegisterRoute("RegistrationPage", typeof(RegistrationPage));
            Routing.RegisterRoute("ForgotPasswordPage", typeof(ForgotPasswordPage));
            Routing.RegisterRoute("AddFundsPage", typeof(AddFundsPage));
            Routing.RegisterRoute("DraftRoomPage", typeof(DraftRoomPage));
            Routing.RegisterRoute("RostersPage", typeof(RostersPage));
            Routing.RegisterRoute("PublicLeagueLandingPage", typeof(PublicLeagueLandingPage));
            Routing.RegisterRoute("JoinLeaguePage", typeof(JoinLeaguePage));
            Routing.RegisterRoute("PlayerCardPage", typeof(PlayerCardPage));
            Routing.RegisterRoute("PrivateLeaguePage", typeof(PrivateLeaguePage));
            Routing.RegisterRoute("PrivateLeaguePaymentPage", typeof(PrivateLeaguePaymentPage));
            Routing.RegisterRoute("MyAccountPage", typeof(MyAccountPage));
            Routing.RegisterRoute("MyAccountViewPage", typeof(MyAccountViewPage));
            Routing.RegisterRoute("MoreMenuPage", typeof(MoreMenuPage));
            Routing.RegisterRoute("TermsPage", typeof(TermsPage));
            Routing.RegisterRoute("PrivacyPage", typeof(PrivacyPage));
            Routing.RegisterRoute("ResponsiblePlayPage", typeof(ResponsiblePlayPage));
            Routing.RegisterRoute("AboutPage", typeof(AboutPage));
            Routing.RegisterRoute("SupportPage", typeof(SupportPage));
            Routing.RegisterRoute("EditLineupPage", typeof(EditLineupPage));
            Routing.RegisterRoute("FreeAgentsPage", typeof(FreeAgentsPage));
            Routing.RegisterRoute("LeagueMenuPage", typeof(LeagueMenuPage));
            Routing.RegisterRoute("LeagueStandingsZombiePage", typeof(LeagueStandingsZombiePage));
            Routing.RegisterRoute("LeagueChatPage", typeof(LeagueChatPage));
            Routing.RegisterRoute("FAABCreateBidGroupLandingPage", typeof(FAABCreateBidGroupLandingPage));
            Routing.RegisterRoute("FCFSAddPlayerTopThreePage", typeof(FCFSAddPlayerTopThreePage));
            Routing.RegisterRoute("FCFSAddPlayerPage", typeof(FCFSAddPlayerPage));
            Routing.RegisterRoute("FCFSDropPlayerPage", typeof(FCFSDropPlayerPage));
            Routing.RegisterRoute("FCFSConfirmPage", typeof(FCFSConfirmPage));
            Routing.RegisterRoute("FAABAddPlayerPage", typeof(FAABAddPlayerPage));
            Routing.RegisterRoute("FAABDropPlayerPage", typeof(FAABDropPlayerPage));
            Routing.RegisterRoute("FAABDropPlayerPopup", typeof(FAABDropPlayerPopup));
            Routing.RegisterRoute("TradeCreatePage", typeof(TradeCreatePage));
            Routing.RegisterRoute("TradeSubmitPage", typeof(TradeSubmitPage));
            Routing.RegisterRoute("TradeLandingPage", typeof(TradeLandingPage));
            Routing.RegisterRoute("TradeLaunchPage", typeof(TradeLaunchPage));
            Routing.RegisterRoute("TradeDropPlayerPage", typeof(TradeDropPlayerPage));
            Routing.RegisterRoute("LeagueSettingsPage", typeof(LeagueSettingsPage));
            Routing.RegisterRoute("TeamSettingsPage", typeof(TeamSettingsPage));
            Routing.RegisterRoute("ValmetecRanksPage", typeof(ValmetecRanksPage));
            Routing.RegisterRoute("ComingSoonPage", typeof(ComingSoonPage));
            Routing.RegisterRoute("DropPlayerPage", typeof(DropPlayerPage));
            Routing.RegisterRoute("DraftBoardPage", typeof(DraftBoardPage));
            Routing.RegisterRoute("LeagueMessagesPage", typeof(LeagueMessagesPage));
            Routing.RegisterRoute("ViewMessageThreadPage", typeof(ViewMessageThreadPage));
            Routing.RegisterRoute("NotificationsPage", typeof(NotificationsPage));
            Routing.RegisterRoute("MyTeamsPage", typeof(MyTeamsPage));
            Routing.RegisterRoute("MessagesPage", typeof(MessagesPage));
            Routing.RegisterRoute("NewsPage", typeof(NewsPage));
            Routing.RegisterRoute("RenewalsPage", typeof(RenewalsPage));
            Routing.RegisterRoute("JoinPrivateLeaguePage", typeof(JoinPrivateLeaguePage));

            Routing.RegisterRoute("UserIDVerificationPage", typeof(UserIDVerificationPage));
        }

        /// <summary>
        /// Runs before every Shell navigation, including tab changes and pushes to registered
        /// routes.
        /// </summary>
        protected override void OnNavigating(ShellNavigatingEventArgs args)
        {
            base.OnNavigating(args);

            // Closes an open flyout so it does not stay over the destination page.
            if (FlyoutIsPresented)
                FlyoutIsPresented = false;

            // Applies only when the selected shell item changes, such as a tab switch. Pushes and
            // pops within a tab skip this block.
            if (args.Source == ShellNavigationSource.ShellItemChanged)
            {
                // The null-conditional accesses skip any item with no Stack. A count of 1 or less
                // means only the root is present, so there is nothing to pop. Example: a tab with
                // Stack.Count 3 has two pages pushed above its root, and both are removed.
                foreach (var item in tabs.Items)
                {
                    // The pop is started but not awaited, so the navigation continues without
                    // waiting for the pop to finish.
                    if (item?.Stack?.Count > 1)
                        item.Stack[1].Navigation.PopToRootAsync();
                }
            }
        }

        /// <summary>
        /// Only forwards to the base implementation. When a caller omits the argument,
        /// CallerMemberName fills propertyName with the calling member's name.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }
    }
}
