/*
 * Backs the popup shown after a private league is created, offering only a command that pops the
 * popup off the navigation stack through NavigationUtility.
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
    public class PrivateLeagueCreatedPopupViewModel : ViewModelBase
    {
        #region Command Properties 
        public AsyncCommand CloseCommand { get; }
        #endregion

        #region Constructor
        public PrivateLeagueCreatedPopupViewModel()
        {
            Title = "Private League Created";
            this.CloseCommand = new AsyncCommand(Close);
        }
        #endregion

        #region Command Methods
        private async Task Close()
        {
            await NavigationUtility.PopAsync(true);
        }

        #endregion
    }
}
