/*
 * A view model for a popup that wraps a web view. Page navigation events switch IsBusy on and off.
 * CloseCommand pops the popup through Services.NavigationUtility. The appearing and disappearing
 * handlers have empty bodies and do nothing.
 */
using MvvmHelpers.Commands;
using Plugin.FirebasePushNotification;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.ViewModels
{
    public class BrowserWrapperPopupViewModel : ViewModelBase
    {
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }

        public AsyncCommand<WebNavigatingEventArgs> OnNavigatingCommand { get; }
        public AsyncCommand<WebNavigatedEventArgs> OnNavigatingCompletedCommand { get; }
        public AsyncCommand OnReloadRequestedCommand { get; }

        public AsyncCommand CloseCommand { get; }

        /// <summary>
        /// Each command is a thin wrapper around one private handler, so the view binds to the
        /// commands and the logic stays in the handlers.
        /// </summary>
        public BrowserWrapperPopupViewModel()
        {
            PageAppearingCommand = new AsyncCommand(() => Appearing());
            PageDisappearingCommand = new AsyncCommand(() => Disappearing());
            OnNavigatingCommand = new AsyncCommand<WebNavigatingEventArgs>((x) => OnNavigating(x));
            OnNavigatingCompletedCommand = new AsyncCommand<WebNavigatedEventArgs>((x) => OnNavigatingCompleted(x));
            OnReloadRequestedCommand = new AsyncCommand(() => ReloadRequested());
            CloseCommand = new AsyncCommand(() => Close());
        }

        async private Task Appearing()
        {
        }

        async private Task Disappearing()
        {
        }

        /// <summary>
        /// Sets IsBusy when the web view starts loading a page. The flag stays set until
        /// OnNavigatingCompleted or ReloadRequested clears it.
        /// </summary>
        async private Task OnNavigating(WebNavigatingEventArgs args)
        {
            IsBusy = true;
        }

        async private Task OnNavigatingCompleted(WebNavigatedEventArgs args)
        {
            IsBusy = false;
        }

        /// <summary>
        /// Clears IsBusy the same way a finished navigation does.
        /// </summary>
        async private Task ReloadRequested()
        {
            IsBusy = false;
        }

        async private Task Close()
        {
            // Pops the popup with animation.
            await Services.NavigationUtility.PopAsync(true);
        }
    }
}
