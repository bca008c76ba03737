/*
 * A Xamarin.Forms content page whose layout comes from XAML compiled at build time.
 */
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValmetecRanksPage : ContentPage
    {
        public ValmetecRanksPage()
        {
            // Loads the XAML-defined controls into this page; it must run before any named element
            // is used.
            InitializeComponent();
        }

    }
}
