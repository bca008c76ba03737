/*
 * Wraps Rg.Plugins popup navigation so that a NotificationPopup on top of the popup stack stays
 * there while other popups are pushed or popped beneath it. Shell route navigation is forwarded to
 * Shell.Current.
 */
using Guillotine.Views;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Guillotine.Services
{
    public class NavigationUtility
    {
        public static async Task PushAsync(PopupPage page, bool animate = true)
        {
            var popupStack = PopupNavigation.Instance.PopupStack;

            if (popupStack.Count > 0)
            {
                var lastPage = popupStack.Last();

                // Take the notification off, push the new page, then put the notification back, so
                // pushing B onto the stack [A, N] ends as [A, B, N].
                if (lastPage is NotificationPopup notificationPopup)
                {
                    await PopupNavigation.Instance.RemovePageAsync(notificationPopup, animate);
                    await PopupNavigation.Instance.PushAsync(page, animate);
                    await PopupNavigation.Instance.PushAsync(notificationPopup, animate);
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(page, animate);
                }
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(page, animate);
            }
        }

        public static async Task PopAsync(bool animate = true)
        {
            var popupStack = PopupNavigation.Instance.PopupStack;

            // With a notification on top, the page under it is removed instead, so [A, N] becomes
            // [N]; a notification that is the only popup is left open and nothing is removed.
            if (popupStack.Count > 0 && popupStack.Last() is NotificationPopup)
            {
                if (popupStack.Count > 1)
                {
                    var beforeLastPage = popupStack[popupStack.Count - 2];
                    await PopupNavigation.Instance.RemovePageAsync(beforeLastPage, animate);
                }
            }
            else
            {
                await PopupNavigation.Instance.PopAsync(animate);
            }
        }

        public static async Task GoToAsync(ShellNavigationState route)
        {
            // Only the location's string form is used, so this overload and the string overload
            // both end in the same Shell call.
            await NavigateToAsync(route.Location.ToString());
        }

        public static async Task GoToAsync(string route)
        {
            await NavigateToAsync(route);
        }

        private static async Task NavigateToAsync(string route)
        {
            await Shell.Current.GoToAsync(route);
        }
    }

}
