/*
 * Registers a custom Android renderer for the app's shell so that tapping an already selected tab
 * returns that tab to its root page. The shell renderer gives each shell item an item renderer
 * whose reselect handler pops the section's navigation stack.
 */
using Android.Content;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Guillotine.AppShell), typeof(My.App.Android.Renderers.BravoviaShellRenderer))]

namespace My.App.Android.Renderers
{
    internal class BravoviaShellRenderer : ShellRenderer
    {
        public BravoviaShellRenderer(Context context) : base(context)
        {

        }
        protected override IShellItemRenderer CreateShellItemRenderer(ShellItem shellItem)
        {
            // Every item gets the same custom renderer, built with this shell renderer as its
            // shell context.
            return new BravoviaShellItemRenderer(this);
        }
    }
    public class BravoviaShellItemRenderer : ShellItemRenderer
    {
        public BravoviaShellItemRenderer(IShellContext shellContext) : base(shellContext)
        {

        }
        protected override void OnTabReselected(ShellSection shellSection)
        {
            // The pop is queued onto the main thread rather than awaited inside the reselect
            // callback.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await (shellSection as NavigableElement).Navigation.PopToRootAsync();
            });
        }
    }
}
