/*
 * Holds app-wide static settings (site and API addresses, version, launch and app-link flags) and
 * private counters shared across the app, plus a helper that starts an action-notification check
 * in the background while keepRunningTimerFunctions is true.
 */
using MvvmHelpers;
using Guillotine.Models;
using Guillotine.Shared.Models;
using Guillotine.Views;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using Syncfusion.Licensing;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Net.Http;

namespace Guillotine
{
    public partial class App : Application, INotifyPropertyChanged
    {
        public static string webSiteUrl { get; } = "https://website.example/";
        /// <summary>
        /// Read on every access, so a GUILLOTINE_API_URL environment variable set at runtime
        /// replaces the default address.
        /// </summary>
        public static string apiUrl => Environment.GetEnvironmentVariable("GUILLOTINE_API_URL") ?? "https://api.website.example/api/";
        public static decimal appVersion { get; } = 7.07M;
        private static decimal _accountBalance = 0;
        private static int _notifications = 0;
        private static int _messages = 0;
        private static NotificationPopup popup = null;

        public static bool showFlyoutOnLaunch { get; set; } = false;
        public static bool appLinkRequestReceived { get; set; } = false;
        public static string appLinkRequestRefID { get; set; } = string.Empty;
        public static bool setLineupSwipeDemoComplete { get; set; } = false;

        private bool awd()
        {
            if (keepRunningTimerFunctions == true)
            {
                // The discard means awd returns without waiting for the check to finish.
                _ = Task.Run(async () =>
                {
                    await checkForActionNotificationsAsync();
                });
            }

            // Returns the flag it checked, whether or not a check was started.
            return keepRunningTimerFunctions;
        }
    }
}
