/*
 * XAML-compiled page for FAAB results, whose constructor performs no setup of its own.
 */
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAABResultsPage : ContentPage
    {
        #region ctor
        public FAABResultsPage() { }
        #endregion
    }
}
