// Stand-in for Xamarin.CommunityToolkit (not served here): the dock layout; the text phone lists its children in order, so Dock only holds each child's side.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum Dock
    {
        Left,
        Top,
        Right,
        Bottom
    }

    public class DockLayout : Layout<View>
    {
        /// <summary>
        /// Unlike the toolkit's DockLayout, there are no GetDock or SetDock accessors and no
        /// LastChildFill.
        /// </summary>
        public static readonly BindableProperty DockProperty =
            BindableProperty.CreateAttached("Dock", typeof(Dock), typeof(DockLayout), Dock.Left);
    }
}
