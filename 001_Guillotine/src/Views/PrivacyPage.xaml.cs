/*
 * Code-behind for a Xamarin.Forms page compiled from XAML, adding no behaviour beyond loading its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Guillotine.ViewModels;
using Syncfusion.XForms.Picker;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPage : ContentPage
    {
        public PrivacyPage()
        {
            // Builds the controls declared in the XAML, so it must run before any are touched.
            InitializeComponent();
            
        }

        
    }
}
