using Guillotine.Services;
using Guillotine.Shared.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Guillotine.Controls.Notifications
{
    /// <summary>
    /// The card that App.checkForActionNotificationsAsync and the lineup page put
    /// into the NotificationPopup for a standard (type 1) action notification: the league's draft room is open.
    /// It shows the notification and offers to go to that draft room or to dismiss it; a dismissed notification
    /// is not shown again during this run of the app.
    /// </summary>
    public class NotificationOne : Frame
    {
        static readonly HashSet<int> dismissedNotificationIDs = new HashSet<int>();

        readonly ActionNotification notification;

        public NotificationOne(ActionNotification notification)
        {
            this.notification = notification;

            var titleLabel = new Label
            {
                Text = notification.NotificationTitle,
                FontAttributes = FontAttributes.Bold
            };

            var textLabel = new Label
            {
                Text = notification.NotificationText
            };

            var goButton = new Button { Text = "Go to Draft Room" };
            goButton.Clicked += async (sender, e) => await GoToDraftRoom();

            var dismissButton = new Button { Text = "Dismiss" };
            dismissButton.Clicked += (sender, e) => Dismiss();

            Padding = new Thickness(10);
            CornerRadius = 5;
            Content = new StackLayout
            {
                Children =
                {
                    titleLabel,
                    textLabel,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { goButton, dismissButton }
                    }
                }
            };
        }

        // True when there is nothing to show, or the user already dismissed this notification.
        public bool CancelShow
        {
            get
            {
                return string.IsNullOrEmpty(notification.NotificationText) ||
                       dismissedNotificationIDs.Contains(notification.ActionNotificationID);
            }
        }

        void Dismiss()
        {
            dismissedNotificationIDs.Add(notification.ActionNotificationID);
            App.HideNotification(this);
        }

        async Task GoToDraftRoom()
        {
            Dismiss();

            if (!string.IsNullOrEmpty(notification.LTUID))
            {
                await NavigationUtility.GoToAsync("DraftRoomPage?LTUID=" + notification.LTUID);
            }
        }
    }
}
