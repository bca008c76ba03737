/*
 * Declares a parameterless page constructor that only loads the XAML-defined layout.
 */
using Guillotine.FAAB.ViewModels;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {
        public FAABLandingPage()
        {
            InitializeComponent();
        }
    }
}
