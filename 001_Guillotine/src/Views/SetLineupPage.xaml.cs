/*
 * Loads the page's XAML, then assigns item and right-swipe templates to the starting-slot and
 * bench list views in code.
 */
using Guillotine.Services;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfListView.XForms;
using Syncfusion.SfPicker.XForms;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetLineupPage : ContentPage
    {
        public SetLineupPage()
        {
            InitializeComponent();

            // InitializeComponent must run first, because it creates the list view fields these
            // assignments use.
            sflvStartingSlots.ItemTemplate = CreateStartingLineupSlotTemplate();
            sflvStartingSlots.RightSwipeTemplate = new DataTemplate(CreateMoveStartingPlayerView);
            sflvBench.ItemTemplate = new DataTemplate(CreateBenchPlayerCell);
            sflvBench.RightSwipeTemplate = LoadDataTemplate();
        }
    }
}
