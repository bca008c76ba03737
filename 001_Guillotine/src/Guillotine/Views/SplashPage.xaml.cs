/*
 * Code-behind for a splash page that, while visible, advances a banner carousel every five seconds
 * and subscribes to connectivity changes. OnDisappearing clears the shared flag, which ends the
 * timer on its next tick, and removes the handler.
 */
using System;
using Guillotine.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : ContentPage
    {
        /// <summary>
        /// Read by the timer callback and cleared in OnDisappearing; the callback returns it, so
        /// clearing it stops the timer.
        /// </summary>
        private bool keepRunningTimerFunctions = true;

        public SplashPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var current = Connectivity.NetworkAccess;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                if(keepRunningTimerFunctions)
                {
                    // Assumes BindingContext is a SplashViewModel; any other type makes this cast
                    // throw.
                    var viewModel = (SplashViewModel)BindingContext;
                    // Moves only while not on the last banner, so with 3 items it goes 0, 1, 2 and
                    // then stays on 2.
                    if (viewModel.BannerItems.Count > 0 && MainCarouselView.Position < viewModel.BannerItems.Count - 1)
                    {
                        MainCarouselView.Position = (MainCarouselView.Position + 1) % viewModel.BannerItems.Count;
                    }
                }
                return keepRunningTimerFunctions; // True = Repeat again, False = Stop the timer
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            keepRunningTimerFunctions = false;
            // Pairs with the subscription in OnAppearing.
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            var access = e.NetworkAccess;
        }
    }
}
