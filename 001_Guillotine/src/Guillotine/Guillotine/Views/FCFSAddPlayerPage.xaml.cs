/*
 * Sets up an add-player page by loading its XAML, putting a generated layout at the top, and
 * setting the item template for the available-players list.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FCFSAddPlayerPage : ContentPage
    {
        public FCFSAddPlayerPage()
        {
            // Any exception during setup is caught and ignored.
            try
            {
                InitializeComponent();
                // Index 0 puts this layout before the children declared in XAML.
                AddPlayerPageLayout.Children.Insert(0, CreateAddPlayerLayout());
                AvailablePlayersList.ItemTemplate = CreateFreeAgentTemplate();
            }
            catch (Exception)
            {
            }
        }
    }
}
