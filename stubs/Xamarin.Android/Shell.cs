// Stand-in for Xamarin.Forms.Platform.Android (the Android platform can't run here): the Shell's renderer, which
// shows the current ShellItem through an item renderer, and the item renderer's bottom tab bar.
using System.ComponentModel;
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public interface IShellContext
    {
        Context AndroidContext { get; }
        Shell Shell { get; }
    }

    public interface IShellItemRenderer
    {
        ShellItem ShellItem { get; set; }
    }

    public class ShellRenderer : IShellContext, IVisualElementRenderer
    {
        public ShellRenderer(Context context)
        {
            AndroidContext = context;
        }

        public Context AndroidContext { get; }
        public Shell Shell { get; private set; }
        public VisualElement Element => Shell;

        // The renderer of the Shell's current item (a TabBar's renderer holds its bottom tab bar).
        public IShellItemRenderer CurrentItemRenderer { get; private set; }

        public void SetElement(VisualElement element)
        {
            if (Shell != null)
                Shell.PropertyChanged -= OnShellPropertyChanged;
            Shell = (Shell)element;
            Shell.PropertyChanged += OnShellPropertyChanged;
            ShowItem(Shell.CurrentItem);
        }

        protected virtual IShellItemRenderer CreateShellItemRenderer(ShellItem shellItem)
        {
            return new ShellItemRenderer(this);
        }

        void OnShellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Shell.CurrentItem))
                ShowItem(Shell.CurrentItem);
        }

        // A new item gets a new item renderer; the platform hands it the item it shows.
        void ShowItem(ShellItem item)
        {
            if (item == null)
            {
                CurrentItemRenderer = null;
                return;
            }
            if (CurrentItemRenderer?.ShellItem == item)
                return;
            var renderer = CreateShellItemRenderer(item);
            renderer.ShellItem = item;
            CurrentItemRenderer = renderer;
        }
    }

    public class ShellItemRenderer : IShellItemRenderer
    {
        public ShellItemRenderer(IShellContext shellContext)
        {
            ShellContext = shellContext;
        }

        protected IShellContext ShellContext { get; }

        public ShellItem ShellItem { get; set; }

        // The user taps a tab of the bottom tab bar: another tab is selected through the Shell, the selected one is reselected.
        public void OnTabTapped(ShellSection shellSection)
        {
            if (shellSection == ShellItem.CurrentItem)
                OnTabReselected(shellSection);
            else
                ShellContext.Shell.SelectTab(shellSection.Title);
        }

        // The platform itself does nothing when the selected tab is tapped again; a renderer may override this.
        protected virtual void OnTabReselected(ShellSection shellSection)
        {
        }
    }
}
