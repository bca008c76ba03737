/*
 * Code-behind for a Xamarin.Forms page whose constructor only builds its XAML-declared layout.
 */
namespace Guillotine.Views
{
    using Guillotine.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class FCFSDropPlayerPage : ContentPage
    {
        public FCFSDropPlayerPage()
        {
            InitializeComponent();
        }
    }
}
