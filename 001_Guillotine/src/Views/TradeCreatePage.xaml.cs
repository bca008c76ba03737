/*
 * Code-behind for a Xamarin.Forms page that loads its XAML layout and defines event handlers; the
 * async click handler passes a wait message to ProgressOverlay.Show and then calls
 * ProgressOverlay.Hide.
 */
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class TradeCreatePage : ContentPage
    {
        public TradeCreatePage()
        {
            // Builds the controls declared in the page's XAML, so it must run before any handler
            // uses them.
            InitializeComponent();
        }


        void Trade_Closed(object sender, EventArgs e)
        {
        }

        async void SfButton_Clicked(object sender, EventArgs e)
        {
            ProgressOverlay.Show("Please wait while we post your trade proposal...");

            ProgressOverlay.Hide();
        }


        private void SelectButtonOnClicked(object sender, EventArgs e)
        {
        }
    }
}
