/*
 * Supports the terms page. IsBusy is set by OnNavigatingCommand and cleared by
 * OnNavigatingCompletedCommand, so a bound busy indicator covers the span between them, and Close
 * goes back one navigation level.
 */
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Shared.Models;
using Guillotine.Services;
using System.Threading.Tasks;
using Guillotine.Views;

namespace Guillotine.ViewModels
{
    public class TermsViewModel : ViewModelBase
    {
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand OnNavigatingCommand { get; }
        public AsyncCommand OnNavigatingCompletedCommand { get; }
        public AsyncCommand CloseCommand { get; }
        public TermsViewModel()
        {
            Title = "Terms";
            PageAppearingCommand = new AsyncCommand(Appearing);
            OnNavigatingCommand = new AsyncCommand(OnNavigating);
            OnNavigatingCompletedCommand = new AsyncCommand(OnNavigatingCompleted);
            CloseCommand = new AsyncCommand(Close);
        }
        /// <summary>
        /// Appearing does no work, so binding the command only produces an already finished task.
        /// </summary>
        private async Task Appearing()
        {
        }
        private async Task OnNavigating()
        {
            // IsBusy stays true until the matching completed command runs.
            IsBusy = true;
        }
        private async Task OnNavigatingCompleted()
        {
            IsBusy = false;
        }
        private async Task Close()
        {
            await NavigationUtility.GoToAsync("..");
        }
    }
}
