// Stand-in for Rg.Plugins.Popup (not served here): the popup stack, kept by the phone (Xamarin.Forms.Platform.Phone.PopupHost).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Phone;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();
    }

    class PopupNavigationImpl : IPopupNavigation
    {
        public IReadOnlyList<PopupPage> PopupStack => PopupHost.Stack.OfType<PopupPage>().ToList();

        /// <summary>
        /// In this stub, push and removal alike ignore animate, and the begin and end hooks run
        /// back to back with no Animation played. In Rg.Plugins.Popup, animate together with the
        /// page's IsAnimationEnabled decides whether the page's Animation runs between them.
        /// </summary>
        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            if (PopupStack.Contains(page))
            {
                throw new InvalidOperationException("The page is already on the popup stack.");
            }
            page.SendAppearingAnimationBegin();
            await PopupHost.PushAsync(page);
            page.SendAppearingAnimationEnd();
        }

        public Task PopAsync(bool animate = true)
        {
            var stack = PopupStack;
            if (stack.Count == 0)
            {
                throw new IndexOutOfRangeException("There is no popup to pop.");
            }
            return RemovePageAsync(stack[stack.Count - 1], animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            var stack = PopupStack;
            for (var i = stack.Count - 1; i >= 0; i--)
            {
                await RemovePageAsync(stack[i], animate);
            }
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            if (!PopupStack.Contains(page))
            {
                throw new InvalidOperationException("The page is not on the popup stack.");
            }
            page.SendDisappearingAnimationBegin();
            await PopupHost.RemoveAsync(page);
            page.SendDisappearingAnimationEnd();
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true) =>
            PopupNavigation.Instance.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true) =>
            PopupNavigation.Instance.PopAsync(animate);
    }
}
