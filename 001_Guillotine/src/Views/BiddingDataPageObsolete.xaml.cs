/*
 * Code-behind for a Xamarin.Forms content page whose constructor only loads the page's compiled
 * XAML layout.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BiddingDataPage : ContentPage
    {      
        public BiddingDataPage()
        {
            try
            {
                // Builds the controls declared in the XAML; named elements stay unset until this
                // runs.
                InitializeComponent();
            }
            catch (Exception ex)
            {
            }
        }
      
      
    }
}
