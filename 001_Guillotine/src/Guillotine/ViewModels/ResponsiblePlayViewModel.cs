/*
 * Backs an informational page. IsBusy is set when the view reports that navigation has started and
 * cleared when it reports completion. Appearing does nothing, and Close goes back one navigation
 * level.
 */
using Guillotine.Services;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;

namespace Guillotine.ViewModels
{
    public class ResponsiblePlayViewModel : ViewModelBase
    {
        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand OnNavigatingCommand { get; }
        public AsyncCommand OnNavigatingCompletedCommand { get; }
        public AsyncCommand CloseCommand { get; }

        public ResponsiblePlayViewModel()
        {
            Title = "Responsible Play";

            PageAppearingCommand = new AsyncCommand(Appearing);
            OnNavigatingCommand = new AsyncCommand(OnNavigating);
            OnNavigatingCompletedCommand = new AsyncCommand(OnNavigatingCompleted);
            CloseCommand = new AsyncCommand(Close);
        }

        async Task Appearing()
        {

        }

        /// <summary>
        /// Paired with OnNavigatingCompleted. If completion is never reported, IsBusy stays true.
        /// </summary>
        async Task OnNavigating()
        {
            IsBusy = true;
        }

        async Task OnNavigatingCompleted()
        {
            IsBusy = false;
        }

        async Task Close()
        {
            await NavigationUtility.GoToAsync("..");
        }
    }
}
