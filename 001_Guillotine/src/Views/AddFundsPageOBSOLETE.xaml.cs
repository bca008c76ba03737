/*
 * Builds a Xamarin.Forms page whose content is loaded from its compiled XAML, with nothing beyond
 * construction.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddFundsPage : ContentPage
    {
        public AddFundsPage()
        {
            // Exceptions from loading the XAML are discarded, so the page is still created,
            // possibly with partial or no content.
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {

            }
        }
    }
}
