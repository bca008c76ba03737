/*
 * Header bar control that shows the current league name, the account balance as currency, and
 * notification and message icons, all copied from static values on App and kept current through
 * App's PropertyChanged event. Its buttons are bound to async commands that navigate to pages or
 * open popups. The hamburger command opens a team-picker popup, waits for it to close, stores the
 * chosen team's league and team IDs on App, records that league on the server, and then routes by
 * SwitchTarget and draft status. The constructor seeds every displayed value from App and then
 * starts Refresh, which reloads the balance from the server and may open the team menu on launch.
 */
using MvvmHelpers.Commands;
using Guillotine.Shared.Models;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;
using Guillotine.Views;
using Guillotine.Services;

namespace Guillotine.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderView : ContentView
    {
        public static readonly BindableProperty HamburgerMenuCommandProperty =
                BindableProperty.Create(nameof(HamburgerMenuCommand), typeof(ICommand), typeof(HeaderView), null, BindingMode.OneWay);

        public static readonly BindableProperty NotificationsCommandProperty =
                BindableProperty.Create(nameof(NotificationsCommand), typeof(ICommand), typeof(HeaderView), null, BindingMode.OneWay);

        public static readonly BindableProperty MessagesCommandProperty =
                BindableProperty.Create(nameof(MessagesCommand), typeof(ICommand), typeof(HeaderView), null, BindingMode.OneWay);

        public static readonly BindableProperty AddFundsCommandProperty =
                BindableProperty.Create(nameof(AddFundsCommand), typeof(ICommand), typeof(HeaderView), null, BindingMode.OneWay);

        public static readonly BindableProperty LeagueNameProperty =
                BindableProperty.Create(nameof(LeagueName), typeof(string), typeof(HeaderView), null, BindingMode.TwoWay);

        public static readonly BindableProperty AccountBalanceProperty =
                BindableProperty.Create(nameof(AccountBalance), typeof(string), typeof(HeaderView), null, BindingMode.TwoWay);

        public static readonly BindableProperty HasNewNotificationsProperty =
                BindableProperty.Create(nameof(HasNewNotifications), typeof(bool), typeof(HeaderView), null, BindingMode.TwoWay);

        public static readonly BindableProperty HasNewMessagesProperty =
                BindableProperty.Create(nameof(HasNewMessages), typeof(bool), typeof(HeaderView), null, BindingMode.TwoWay);

        public static readonly BindableProperty HostPageProperty =
                BindableProperty.Create(nameof(HostPage), typeof(string), typeof(HeaderView), null, BindingMode.TwoWay);

        public static readonly BindableProperty SwitchTargetProperty =
                BindableProperty.Create(nameof(SwitchTarget), typeof(string), typeof(HeaderView), null, BindingMode.TwoWay);

        public static readonly BindableProperty SwitchLeaguesCommandProperty =
                BindableProperty.Create(nameof(SwitchLeaguesCommand), typeof(AsyncCommand<MyTeamsFlyoutTeam>), typeof(HeaderView), null, BindingMode.TwoWay);

        /// <summary>
        /// Set while the team menu is open so that repeated taps, or the launch-time call from
        /// Refresh, cannot stack a second popup on top of the first.
        /// </summary>
        bool openingMenu;

        public HeaderView()
        {
            InitializeComponent();

            // Makes the control its own binding source, so its XAML binds to these bindable
            // properties and not to the host page's view model. Hosts can still set the properties
            // from outside.
            BindingContext = this;

            // Handlers are wired up before the initial values are read below, so a change App
            // reports during construction is still picked up.
            App.PropertyChanged += OnAppPropertyChanged;

            HamburgerMenuCommand = new AsyncCommand(OpenMenu);
            NotificationsCommand = new AsyncCommand(OpenNotifications);
            MessagesCommand = new AsyncCommand(OpenMessages);
            AddFundsCommand = new AsyncCommand(OpenAddFunds);

            // "C2" formats as currency with two decimals in the current culture; with en-US, 12.5
            // becomes "$12.50".
            AccountBalance = App.accountBalance.ToString("C2");
            HasNewNotifications = App.notifications > 0;
            HasNewMessages = App.messages > 0;
            LeagueName = App.leagueName;

            // Not awaited, so the constructor returns while the balance request is still running;
            // the header first shows the cached App.accountBalance and is updated when the reply
            // arrives.
            Refresh();
        }

        /// <summary>
        /// Only four App property names are handled; change notifications for any other App member
        /// are ignored.
        /// </summary>
        void OnAppPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(App.leagueName))
            {
                LeagueName = App.leagueName;
            }
            else if (e.PropertyName == nameof(App.accountBalance))
            {
                AccountBalance = App.accountBalance.ToString("C2");
            }
            else if (e.PropertyName == nameof(App.notifications))
            {
                HasNewNotifications = App.notifications > 0;
            }
            else if (e.PropertyName == nameof(App.messages))
            {
                HasNewMessages = App.messages > 0;
            }
        }

        public ICommand HamburgerMenuCommand
        {
            set { SetValue(HamburgerMenuCommandProperty, value); }
            get { return (ICommand)GetValue(HamburgerMenuCommandProperty); }
        }

        public ICommand NotificationsCommand
        {
            set { SetValue(NotificationsCommandProperty, value); }
            get { return (ICommand)GetValue(NotificationsCommandProperty); }
        }

        public ICommand MessagesCommand
        {
            set { SetValue(MessagesCommandProperty, value); }
            get { return (ICommand)GetValue(MessagesCommandProperty); }
        }

        public ICommand AddFundsCommand
        {
            set { SetValue(AddFundsCommandProperty, value); }
            get { return (ICommand)GetValue(AddFundsCommandProperty); }
        }

        public string LeagueName
        {
            set { SetValue(LeagueNameProperty, value); }
            get { return (string)GetValue(LeagueNameProperty); }
        }

        public string AccountBalance
        {
            set { SetValue(AccountBalanceProperty, value); }
            get { return (string)GetValue(AccountBalanceProperty); }
        }

        public bool HasNewNotifications
        {
            set 
            { 
                SetValue(HasNewNotificationsProperty, value);
                // NotificationIcon is computed and has no bindable property of its own, so it is
                // announced here to make bindings read the new icon whenever the flag changes.
                OnPropertyChanged(nameof(NotificationIcon));
            }
            get { return (bool)GetValue(HasNewNotificationsProperty); }
        }

        public bool HasNewMessages
        {
            set
            {
                SetValue(HasNewMessagesProperty, value);
                // Same reason as for notifications: MessageIcon depends on this flag.
                OnPropertyChanged(nameof(MessageIcon));
            }
            get { return (bool)GetValue(HasNewMessagesProperty); }
        }

        public string HostPage
        {
            set { SetValue(HostPageProperty, value); }
            get { return (string)GetValue(HostPageProperty); }
        }

        public string SwitchTarget
        {
            set { SetValue(SwitchTargetProperty, value); }
            get { return (string)GetValue(SwitchTargetProperty); }
        }

        public AsyncCommand<MyTeamsFlyoutTeam> SwitchLeaguesCommand
        {
            set { SetValue(SwitchLeaguesCommandProperty, value); }
            get { return (AsyncCommand<MyTeamsFlyoutTeam>)GetValue(SwitchLeaguesCommandProperty); }
        }

        public ImageSource NotificationIcon
        {
            get
            {
                // Picks one of four image files from the app theme and the new-items flag. The
                // string is converted implicitly to an ImageSource.
                if (Application.Current.RequestedTheme == OSAppTheme.Dark)
                {
                    return HasNewNotifications ? "fl_icon_Notifications_New_Dark.png" : "fl_icon_Notifications_Dark.png";
                }
                else
                {
                    return HasNewNotifications ? "fl_icon_Notifications_New_Light.png" : "fl_icon_Notifications_Light.png";
                }
            }
        }

        public ImageSource MessageIcon
        {
            get
            {
                if (Application.Current.RequestedTheme == OSAppTheme.Dark)
                {
                    return HasNewMessages ? "fl_icon_Messages_New_Dark.png" : "fl_icon_Messages_Dark.png";
                }
                else
                {
                    return HasNewMessages ? "fl_icon_Messages_New_Light.png" : "fl_icon_Messages_Light.png";
                }
            }
        }

        async Task OpenMenu()
        {
            // Re-entry guard; the try/finally below clears the flag even if the popup, the server
            // call or navigation throws.
            if (openingMenu == true)
            {
                return;
            }
            openingMenu = true;
            try
            {

            MyTeamsFlyoutPopup modalPage = new MyTeamsFlyoutPopup();
            MyTeamsFlyoutPopupViewModel vm = new MyTeamsFlyoutPopupViewModel();
            modalPage.BindingContext = vm;

            await NavigationUtility.PushAsync(modalPage, true);

            // Waits until the user dismisses the popup; the view model's action and actionTeam are
            // read only after this point.
            await modalPage.PopupClosedTask;

            // A host that sets no SwitchTarget gets the roster route by default.
            if (string.IsNullOrEmpty(SwitchTarget))
            {
                SwitchTarget = "roster";
            }

            // Only a tapped team changes anything; any other action closes the menu and leaves
            // state as it was.
            if (vm.action.ToLower() == "teamtapped")
            {
                // These App fields must be set before navigation, because the target pages and
                // OpenMessages read the current league and team from App.
                App.leagueID = vm.actionTeam.LeagueID;
                App.teamID = vm.actionTeam.TeamID;
                App.leagueName = vm.actionTeam.LeagueName;
                App.ltuid = vm.actionTeam.LTUID;

                // Stores the chosen league as the user's last viewed league on the server, under
                // the current session.
                await GuillotineWebAPIService.SetUsersLastViewedLeague(new SessVarsInputModel(App.sessionID, vm.actionTeam.LeagueID));

                // A team whose draft is not complete always goes to the draft room, whatever
                // SwitchTarget says.
                if (vm.actionTeam.DraftComplete == true)
                {
                    // Compared in lower case, so "Roster" and "roster" match. "samepage" and any
                    // unrecognised target both hand the team to the host's SwitchLeaguesCommand so
                    // the current page can reload itself; if the host bound no command, nothing
                    // happens after the switch.
                    switch (SwitchTarget.ToLower())
                    {
                        case "samepage":
                            if (SwitchLeaguesCommand != null)
                            {
                                await SwitchLeaguesCommand.ExecuteAsync(vm.actionTeam);
                            }
                            break;
                        case "roster":
                            await NavigationUtility.GoToAsync("//SetLineupPage");
                            break;
                        case "scoreboard":
                            await NavigationUtility.GoToAsync("//LeagueScoreboardPage");
                            break;
                        default:
                            if (SwitchLeaguesCommand != null)
                            {
                                await SwitchLeaguesCommand.ExecuteAsync(vm.actionTeam);
                            }
                            break;
                    }
                }
                else
                {
                    // The draft room is given the team's LTUID as a query parameter, for example
                    // "DraftRoomPage?LTUID=" followed by that ID.
                    await NavigationUtility.GoToAsync("DraftRoomPage?LTUID=" + vm.actionTeam.LTUID);
                }
            }

            }
            finally
            {
                openingMenu = false;
            }
        }

        async Task OpenNotifications()
        {
            await NavigationUtility.GoToAsync("NotificationsPage");
        }

        async Task OpenMessages()
        {
            // Inside the draft room the message button opens that league's chat for App.ltuid. A
            // null HostPage makes the comparison false, so it falls back to the general messages
            // page.
            if (HostPage?.ToLower() == "draftroom")
            {
                await NavigationUtility.GoToAsync("LeagueChatPage?ltuid=" + App.ltuid);
            }
            else
            {
                await NavigationUtility.GoToAsync("MessagesPage");
            }
        }

        async Task OpenAddFunds()
        {
            AddFundsPopup modalPage = new AddFundsPopup();
            AddFundsPopupViewModel vm = new AddFundsPopupViewModel();
            modalPage.BindingContext = vm;

            await NavigationUtility.PushAsync(modalPage, true);

            // The popup's close task yields a bool; only a true result triggers a server balance
            // reload, so a cancelled popup costs no request.
            if (await modalPage.PopupClosedTask)
            {
                await RefreshAccountBalance();
            }
        }

        async Task Refresh()
        {
            // The balance is awaited first, so on launch the team menu opens only after the
            // balance request has finished.
            await RefreshAccountBalance();

            //used to show menu after login and opening app from scratch
            if (App.showFlyoutOnLaunch == true)
            {
                // Cleared before opening the menu, so later HeaderView instances, one per page, do
                // not open it again.
                App.showFlyoutOnLaunch = false;
                // Not awaited; the menu's own guard flag stops a user tap from opening a second
                // copy meanwhile.
                OpenMenu();
            }
        }

        async Task RefreshAccountBalance()
        {
            Guillotine.Shared.Models.AddFundsViewModel model = await GuillotineWebAPIService.GetAddFundsViewModel(new AddFundsInputModel() { SessionID = App.sessionID });
            // When Status is false, both App.accountBalance and the shown text keep their previous
            // values.
            if (model.Status == true)
            {
                // The new balance is written back to App as well as to the header, so the app-wide
                // value matches the server too.
                App.accountBalance = model.UserAccountBalance;
                AccountBalance = App.accountBalance.ToString("C2");
            }
        }
    }
}
