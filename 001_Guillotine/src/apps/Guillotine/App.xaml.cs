/*
 * Keeps the app's session state in static properties, and raises a static PropertyChanged event
 * when the league name, balance, notification count or message count actually changes. The
 * constructor makes an AppShell the main page and tracks the Firebase push token, both the current
 * one and later refreshes. OnStart begins a repeating five-second timer.
 * checkForActionNotificationsAsync fetches action notifications for the current ltuid and sends
 * each type-1 notification to ShowNotification. ShowNotification pushes one shared popup the first
 * time and adds later notifications to that same popup.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Plugin.FirebasePushNotification;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MvvmHelpers;

using Guillotine.Controls.Notifications;
using Guillotine.Models;
using Guillotine.Views;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Guillotine.Controls;
using Syncfusion.Licensing;

namespace Guillotine
{
    public partial class App : Xamarin.Forms.Application, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true so the first setupAppLevelTimerFunctions call starts the timer; it is then
        /// cleared, so repeated calls do not start a second timer.
        /// </summary>
        public bool actionNotificationsTimerFunctionsStopped { get; set; } = true;
        public bool keepRunningTimerFunctions { get; set; } = true;
        public static string sessionID { get; set; }
        public static int siteUserID { get; set; }
        private static string _leagueName;

        /// <summary>
        /// The setter compares before assigning, so setting the same value raises no
        /// PropertyChanged event; the other notifying properties below follow the same pattern.
        /// </summary>
        public static string leagueName
        {
            get { return _leagueName; }
            set
            {
                if (_leagueName != value)
                {
                    _leagueName = value;
                    OnPropertyChanged("leagueName");
                }
            }
        }

        public static decimal accountBalance
        {
            get { return _accountBalance; }
            set
            {
                if (_accountBalance != value)
                {
                    _accountBalance = value;
                    OnPropertyChanged("accountBalance");
                }
            }
        }

        public static int notifications
        {
            get { return _notifications; }
            set
            {
                if (_notifications != value)
                {
                    _notifications = value;
                    OnPropertyChanged("notifications");
                }
            }
        }

        public static int messages
        {
            get { return _messages; }
            set
            {
                if (_messages != value)
                {
                    _messages = value;
                    OnPropertyChanged("messages");
                }
            }
        }

        public static string apnsDeviceToken { get; set; }
        public static string fcmDeviceToken { get; set; }
        public static int leagueID { get; set; }
        public static int calmedorLeagueTypeID { get; set; }
        public static int teamID { get; set; }
        public static string ltuid { get; set; }
        public static string renewalLTUID { get; set; }

        public static int nflWeek { get; set; }
        public static bool viewingTeamIsZombie { get; set; }
        public static bool localHost { get; set; }

        public static int lastReadActivityFeedEventID { get; set; }

        public App()
        {
            // Reset to false each time an App is constructed.
            localHost = false;
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");

            Device.SetFlags(new[] { "AppTheme_Experimental" });

            InitializeComponent();

            // initialize the app shell
            MainPage = new AppShell();

            // FCM Push Notifications
            CrossFirebasePushNotification.Current.OnTokenRefresh += Current_OnTokenRefresh;
            // Any exception while reading the token is swallowed, leaving fcmDeviceToken as it
            // was; the refresh handler subscribed above still updates it later.
            try
            {
                if ((CrossFirebasePushNotification.Current != null) && (CrossFirebasePushNotification.Current.Token != null))
                {
                    fcmDeviceToken = CrossFirebasePushNotification.Current.Token;
                }
            }
            catch (Exception)
            {
                // silently catch
            }
        }

        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
            base.OnAppLinkRequestReceived(uri);

            string[] seps = { "https://fantasyhub.example/" };

            if (uri.ToString().ToLowerInvariant().StartsWith(seps[0], StringComparison.Ordinal) &&
                uri.ToString().ToLowerInvariant().Contains("joinprivateleague"))
            {
                string[] urlParts = uri.ToString().Replace(seps[0], string.Empty).Trim().Split('?');
                string aspxPageName = urlParts[0];
                string refID = string.Empty;
                // Without a query string nothing is stored and no navigation happens.
                if (urlParts.Length > 1)
                {
                    string parms = urlParts[1];
                    refID = parms.Replace("refid=", string.Empty);

                    // Both values are written before navigating, so they are already set when the
                    // page route is reached.
                    appLinkRequestReceived = true;
                    appLinkRequestRefID = refID;
                    await NavigationUtility.GoToAsync("JoinPrivateLeaguePage");
                }
            }
        }

        private void Current_OnTokenRefresh(object source, FirebasePushNotificationTokenEventArgs e)
        {
            fcmDeviceToken = e.Token;
        }

        /// <summary>
        /// OnSleep and OnResume are empty, so going to the background neither stops nor restarts
        /// the timer started here.
        /// </summary>
        protected override void OnStart()
        {
            setupAppLevelTimerFunctions();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        private void setupAppLevelTimerFunctions()
        {
            // polls for action notifications (a draft room opening) while the app runs
            if (actionNotificationsTimerFunctionsStopped)
            {
                // Device.StartTimer keeps calling its callback for as long as the callback returns
                // true.
                Device.StartTimer(TimeSpan.FromSeconds(5), awd);
                actionNotificationsTimerFunctionsStopped = false;
            }
        }

        public static async Task checkForActionNotificationsAsync()
        {
            // The cast depends on MainPage being the AppShell set in the constructor.
            Shell shell = (Shell)Current.MainPage;

            /* keep this logic so we don't interfere with time-stamped decision round notifications */
            if ((shell.CurrentPage != null) && (shell.CurrentPage.GetType().Name == "DraftRoomPage"))
            {
                return;
            };

            // While ltuid is null or empty, no request is made and no notification is shown.
            if (string.IsNullOrEmpty(ltuid) == false)
            {
                var checkForNotifications = await GuillotineWebAPIService.GetLeagueActionNotificationsForUser(new ActionNotificationsInputModel(ltuid) { SessionID = sessionID });
                    
                Console.WriteLine("Check for action notifications ... " + DateTime.Now.ToString() + " ... " + ltuid);

                // Only type code 1 is handled; notifications with any other code are ignored.
                foreach (ActionNotification item in checkForNotifications)
                {
                    // 1 is a standard notification
                    if (item.ActionNotificationTypeCode == 1)
                        {
                            var notification = new Controls.Notifications.NotificationOne(item);

                            // A NotificationOne whose CancelShow is true is dropped without being
                            // shown.
                            if (!notification.CancelShow)
                            {
                                // The popup is UI, so it is shown on the main thread and awaited
                                // before the next item is handled.
                                await Device.InvokeOnMainThreadAsync(async () => {
                                    await ShowNotification(notification);
                                });
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Only the first call pushes the popup; later calls add to the one already open, so
        /// several notifications collect in a single popup.
        /// </summary>
        public static async Task ShowNotification(View content)
        {
            
            if (popup == null)
            {
                popup = new NotificationPopup();
                popup.AddNotification(content);
                await NavigationUtility.PushAsync(popup, true);
            }
            else
            {
                popup.AddNotification(content);
            }
        }

        /// <summary>
        /// Does nothing when no popup has been created yet, and the same applies to the two methods
        /// below.
        /// </summary>
        public static void HideNotification(View content)
        {
            if (popup != null)
            {
                popup.RemoveNotification(content);
            }
        }

        public static void DismissNotifications()
        {
            if(popup != null)
            {
                popup.DismissNotifications();
            }
        }

        public static View FindNotificationByType(Type notificationType)
        {
            if(popup != null)
            {
                return popup.FindNotificationByType(notificationType);
            }

            // Returns null both when no popup exists and when the popup reports no match.
            return null;
        }

        #region INotifyPropertyChanged Implementation
        public static event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event is static, so handlers receive null as the sender and must use the property
        /// name alone. With no subscribers, nothing is raised.
        /// </summary>
        protected static void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
                return;

            PropertyChanged(null, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
