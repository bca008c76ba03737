/*
 * Settings page built from compiled XAML that stays open when the hardware back button is pressed.
 */
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivateLeagueSettingsPage : ContentPage
    {
        public PrivateLeagueSettingsPage() { InitializeComponent(); }
        /// <summary>
        /// Returning true marks the press handled, so the back button never pops this page.
        /// </summary>
        protected override bool OnBackButtonPressed() { return true; }
    }
}
