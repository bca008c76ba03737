/*
 * Backs a privacy page whose busy flag tracks navigation in progress. A close command goes back
 * one Shell level.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Services;
using Guillotine.Views;

namespace Guillotine.ViewModels
{
    public class PrivacyViewModel : ViewModelBase
    {
        #region Command Properties
        public AsyncCommand PageAppearingCommand { get; }
        /// <summary>
        /// IsBusy is true from OnNavigatingCommand until OnNavigatingCompletedCommand runs, so a
        /// busy indicator bound to it shows only while a navigation is under way.
        /// </summary>
        public AsyncCommand OnNavigatingCommand { get; }
        public AsyncCommand OnNavigatingCompletedCommand { get; }
        public AsyncCommand CloseCommand { get; }
        #endregion

        #region Constructor
        public PrivacyViewModel()
        {
            Title = "Privacy";
            this.PageAppearingCommand = new AsyncCommand(Appearing);
            this.OnNavigatingCommand = new AsyncCommand(OnNavigating);
            this.OnNavigatingCompletedCommand = new AsyncCommand(OnNavigatingCompleted);
            this.CloseCommand = new AsyncCommand(Close);
        }
        #endregion

        #region Command Methods
        private async Task Appearing()
        {

        }
        private async Task OnNavigating()
        {
            IsBusy = true;
        }

        private async Task OnNavigatingCompleted()
        {
            IsBusy = false;
        }

        private async Task Close()
        {
            // The Shell route ".." returns to the page that opened this one.
            await NavigationUtility.GoToAsync("..");
        }

        #endregion
    }
}
