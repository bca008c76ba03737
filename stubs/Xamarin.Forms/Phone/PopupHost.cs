// Stand-in for Xamarin.Forms (not served here): the phone's popup layer, on top of every page (Rg.Plugins.Popup's stand-in uses it).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Phone
{
    public static partial class PopupHost
    {
        static readonly List<Page> Pages = new List<Page>();

        // How the phone's back button closes the top popup (the popup library may route it through its own navigation).
        public static Func<Page, Task> PopRequested { get; set; } = RemoveAsync;

        // A tap outside the top popup (the popup library decides whether that closes it).
        public static Func<Page, Task> BackgroundClicked { get; set; } = page => Task.CompletedTask;

        // Whether a popup lets input through to what is under it (the popup library says): the phone then shows it
        // over the page beneath, and taps, back and outside go to that page.
        public static Func<Page, bool> PassesInputThrough { get; set; } = page => false;

        // The top popup that takes the input (null: none).
        public static Page TopOpaque => Stack.LastOrDefault(p => !PassesInputThrough(p));

        public static IReadOnlyList<Page> Stack
        {
            get
            {
                lock (Pages)
                    return Pages.ToList();
            }
        }

        // Shows the page above everything; it takes the main page as parent so resources and Navigation resolve.
        public static Task PushAsync(Page page)
        {
            lock (Pages)
                Pages.Add(page);
            page.Parent = Application.Current?.MainPage ?? (Element)Application.Current;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public static Task RemoveAsync(Page page)
        {
            bool removed;
            lock (Pages)
                removed = Pages.Remove(page);
            if (removed)
            {
                page.SendDisappearing();
                page.Parent = null;
            }
            return Task.CompletedTask;
        }

        internal static void Reset()
        {
            lock (Pages)
                Pages.Clear();
        }
    }
}
