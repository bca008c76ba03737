/*
 * Code-behind for a Xamarin.Forms page whose layout is built from compiled XAML when the
 * constructor runs.
 */
using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAccountViewPage : ContentPage
    {
        public MyAccountViewPage()
        {
            try
          {
               // Any exception while loading the XAML is caught and dropped, so the page is still
               // constructed.
               InitializeComponent();
              
            }
            catch (Exception)
          {
              
            }
        }
    }
}
