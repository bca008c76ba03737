/*
 * Xamarin.Forms page that builds its compiled XAML layout and lets an image button hand focus to
 * the teams picker.
 */
using System;
using Xamarin.Forms;

namespace Guillotine.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LeagueTransactionsPage : ContentPage
    {
        public LeagueTransactionsPage()
        {
            // Creates the named XAML elements, so TeamsPicker is null until this runs.
            InitializeComponent();
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Focusing a Picker opens its selection list.
            TeamsPicker.Focus();
        }
    }
}
