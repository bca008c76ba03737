/*
 * Code-behind for a XAML-compiled roster page that opens its teams picker when an image button is
 * tapped.
 */
using Guillotine.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RostersPage : ContentPage
    {
        public RostersPage()
        {
            InitializeComponent();
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Giving the picker focus opens its selection list, so the button acts as the picker's
            // trigger.
            TeamsPicker.Focus();
        }
    }
}
