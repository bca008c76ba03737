using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.Views {
  //------------------------------------
  public partial class MyTeamsPage : ContentPage {
    //------------------------------------
    private bool keepRunningTimerFunctions = true;
    /// <summary>
    /// Starts true so the first OnAppearing starts the carousel timer.
    /// </summary>
    private bool carouselTimerStopped      = true;
    //------------------------------------
    public MyTeamsPage() {
      try {
        InitializeComponent();
      }
      catch (Exception e) {
        System.Diagnostics.Debug.WriteLine(e);
        // Rethrown after logging, so a failed layout load still fails the page construction.
        throw;
      }
    }
    //------------------------------------
    protected override void OnAppearing() {
      base.OnAppearing();
      //--------------------------------
      // without internet access, show the connection notice
      if (Connectivity.NetworkAccess != NetworkAccess.Internet) {
        feConnection.FadeTo(1.0f, 250).ContinueWith(result => {
        });
      }
      //--------------------------------
      Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
      //--------------------------------
      keepRunningTimerFunctions = true;
      //--------------------------------
      // will auto-advance carousel 
      if (carouselTimerStopped) {
        Device.StartTimer(new TimeSpan(0, 0, 15), () => {
          Device.BeginInvokeOnMainThread(() => {
            // have main carousel move on, but only if it should be running
            if (keepRunningTimerFunctions) {
              // must cast for main carousel items 
              var vm = (ViewModels.MyTeamsViewModel)this.BindingContext;
              // must check that there are banner items, to avoid a divide-by-zero crash
              if (vm.BannerItems.Count > 0) {
                // Wraps from the last item back to the first, e.g. position 2 with 3 items becomes
                // 0.
                MainCarouselView.Position = (MainCarouselView.Position + 1) % vm.BannerItems.Count;
              }
            }
          });
          // if keep running is false, we will return false and stop the device timer, BUT we won't have a later on appearing reset the timer 
          // so we need to keep track of this 
          if (!keepRunningTimerFunctions) {
            carouselTimerStopped = true;
          }
          // Read once per 15-second tick, so after OnDisappearing the timer can run for up to 15
          // more seconds before it ends.
          return keepRunningTimerFunctions;
        });
        // Marked as running only after the timer starts, so a later OnAppearing that comes before
        // the next tick sees false and reuses this timer rather than starting a second one.
        carouselTimerStopped = false;
      }
    }
    //------------------------------------
    protected override void OnDisappearing() {
      base.OnDisappearing();
      //--------------------------------
      // stop device timers
      keepRunningTimerFunctions = false;
      //--------------------------------
      Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
    }
    //------------------------------------
    void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e) {
      if (e.NetworkAccess == NetworkAccess.Internet) {
        feConnection.FadeTo(0.0f, 250).ContinueWith(result => {
        });
      }
      else {
        feConnection.FadeTo(1.0f, 250).ContinueWith(result => {
        });
      }
    }
    //------------------------------------
  }
  //------------------------------------
}
