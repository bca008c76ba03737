/*
 * Code-behind for a Xamarin.Forms page whose layout is declared in its paired XAML and compiled at
 * build time.
 */
using Guillotine.ViewModels;

using Syncfusion.SfPicker.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TradeSubmitPage : ContentPage
    {
        public TradeSubmitPage()
        {
            // Builds the controls declared in the XAML, so named elements stay null until this
            // call runs.
            InitializeComponent();
        }
    }
}
