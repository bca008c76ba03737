/*
 * Shows notification views in a popup; AddNotification skips any view whose exact runtime type is
 * already shown, and others find, remove or clear them by instance or type.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPopup : PopupPage
    {
        public NotificationPopup()
        {
            InitializeComponent();
            // Lets touches outside the notifications reach the page underneath, so the popup can
            // stay open without blocking the app.
            BackgroundInputTransparent = true;
        }

        public void AddNotification(View content)
        {
            foreach (View v in NotificationsStackLayout.Children)
            {
                // Compares exact types, not inheritance, so a subclass of a shown notification is
                // still added.
                if (v.GetType() == content.GetType())
                    return;
            }

            NotificationsStackLayout.Children.Add(content);
        }
        public void RemoveNotification(View frame)
        {
            NotificationsStackLayout.Children.Remove(frame);
        }

        protected override bool OnBackgroundClicked()
        {
            // Return false if you don't want to close this popup
            return false;
        }

        public void DismissNotifications()
        {
            NotificationsStackLayout.Children.Clear();
        }

        public View FindNotificationByType(Type notificationType)
        {
            foreach (View v in NotificationsStackLayout.Children)
            {
                // Returns the first child of exactly this type, or null when none matches.
                if (v.GetType() == notificationType)
                    return v;
            }

            return null;
        }
    }
}
