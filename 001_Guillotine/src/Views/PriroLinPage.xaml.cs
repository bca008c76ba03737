/*
 * Code-behind for a content page whose compiled XAML markup is loaded when it is constructed.
 */
namespace Guillotine.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriroLinPage : ContentPage
    {
        public PriroLinPage()
        {
            // This must run before any element named in the XAML is used.
            InitializeComponent();
        }
    }
}
