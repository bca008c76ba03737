/*
 * Code-behind for the bid results page: it loads the XAML layout, then makes each WinningBidsList
 * item render through CreateBidResultItemView.
 */
using Guillotine.ViewModels;
using Syncfusion.SfListView.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAABResultsPage : ContentPage
    {
        public FAABResultsPage()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which assigns the WinningBidsList field from
            // the XAML.
            BindableLayout.SetItemTemplate(WinningBidsList, new DataTemplate(CreateBidResultItemView));
        }
    }
}
