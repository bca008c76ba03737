/*
 * Sets up a page whose layout gets a close button, filter bar and search panel ahead of its XAML
 * content, and whose player list builds its rows through a template loader.
 */
using Guillotine.ViewModels;
using Syncfusion.Licensing;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class TradeLaunchPage : ContentPage
    {
        public TradeLaunchPage()
        {
            InitializeComponent();
            AddAppearingBehavior();
            // Indices 0, 1 and 2 put these three views above the layout's existing children, in
            // this order.
            TradeLaunchLayout.Children.Insert(0, CreateCloseButton());
            TradeLaunchLayout.Children.Insert(1, CreateFilterBar());
            TradeLaunchLayout.Children.Insert(2, CreateSearchPanel());
            // The loader gets the list, the layout and this page as parent values.
            AvailablePlayersList.ItemTemplate = new DataTemplate(new AvailablePlayerRowLoader { root = this, parentValues = new object[] { AvailablePlayersList, TradeLaunchLayout, this } }.LoadDataTemplate);
        }
    }
}
