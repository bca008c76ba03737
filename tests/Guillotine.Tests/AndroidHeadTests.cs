/*
 * Builds the Android renderer for the running AppShell, signs in, and routes to the lobby. It then
 * pushes one page onto the lobby's section and taps that section's tab again through the item
 * renderer. Shell state is read and changed only inside app.Phone.Run.
 */
using Android.Content;
using Guillotine.Views;
using My.App.Android.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Guillotine.Tests
{
    public class AndroidHeadTests
    {
        // The Android head renders AppShell with the renderer its ExportRenderer names; tapping the selected tab
        // again pops that tab's pushed pages back to its root.
        [Fact]
        public void AndroidHeadReselectingTheSelectedTabPopsItToItsRoot()
        {
            using (var app = new AppHarness())
            {
                var shellRenderer = app.Phone.Run(() => (ShellRenderer)Platform.CreateRendererWithContext(Shell.Current, new Context()));
                app.Do("type Email Address alice@example.com");
                app.Do("type Password guillotine1");
                app.Do("tap SIGN IN");
                app.Phone.Run(() => Shell.Current.GoToAsync("//ContestLobbyPage"));
                // The absolute route above makes the lobby the section's root, and this relative
                // route pushes on top of it, so the stack holds two pages.
                app.Phone.Run(() => Shell.Current.GoToAsync("PrivateLeaguePage"));
                var section = app.Phone.Run(() => Shell.Current.CurrentItem.CurrentItem);
                Assert.IsType<PrivateLeaguePage>(app.Phone.Run(() => Shell.Current.CurrentPage));
                Assert.Equal(2, section.Stack.Count);

                var itemRenderer = Assert.IsType<BravoviaShellItemRenderer>(shellRenderer.CurrentItemRenderer);
                Assert.Same(section.Parent, itemRenderer.ShellItem);
                // The section passed in is the one already current, so this is a tap on the tab
                // that is already selected.
                app.Phone.Run(() => itemRenderer.OnTabTapped(section));

                Assert.Single(section.Stack);
                Assert.IsType<ContestLobbyPage>(app.Phone.Run(() => Shell.Current.CurrentPage));
            }
        }
    }
}
