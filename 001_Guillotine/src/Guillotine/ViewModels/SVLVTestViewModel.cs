/*
 * Test view model that fills a bindable list with generated row labels when its page appears and
 * sends the user to the lineup page when closed; its two commands are the only entry points.
 */
using Guillotine.Services;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class SVLVTestViewModel : ViewModelBase
    {
        public ObservableRangeCollection<string> ListSource { get; set; }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand CloseCommand { get; }


        public SVLVTestViewModel()
        {
            ListSource = new ObservableRangeCollection<string>();

            PageAppearingCommand = new AsyncCommand(Appearing);
            CloseCommand = new AsyncCommand(Close);
        }

        async Task Appearing()
        {
            List<string> src = new List<string>();
            // Builds the labels "Row 0" to "Row 799" in a local list first so AddRange raises a
            // single Add notification; each appearance appends another 800 rows, since the shown
            // code never clears the collection.
            for (int i = 0; i < 800; i++)
            {
                src.Add("Row " + i.ToString());
            }

            ListSource.AddRange(src, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

        }

        async Task Close()
        {
            await NavigationUtility.GoToAsync("//SetLineupPage");
        }
    }
}
