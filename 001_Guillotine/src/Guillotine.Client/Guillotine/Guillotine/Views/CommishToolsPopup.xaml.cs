using Guillotine.ViewModels;
using Rg.Plugins.Popup.Extensions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Extensions;
using Guillotine;
using Rg.Plugins.Popup.Services;


namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommishToolsPopup : PopupPage
    {
        TaskCompletionSource<int> _taskCompletionSource;
       
      
       
        //A task that completes with the result code when the popup closes
        public Task<int> PopupClosedTask => _taskCompletionSource.Task;


        protected override void OnAppearing()
        {

            base.OnAppearing();
            // PopupClosedTask is valid only after this runs; each appearance gets a new task.
            _taskCompletionSource = new TaskCompletionSource<int>();
       


        }

        protected override void OnDisappearing()
        {

            base.OnDisappearing();

            int result = 0;
            // When the label text is not an integer, TryParse leaves result at 0.
            int.TryParse(lblResultCode.Text, out result);
            // SetResult can complete a given source only once, so each disappearance relies on
            // OnAppearing having created a fresh source.
            _taskCompletionSource.SetResult(result);

           

           



        }


        protected override bool OnBackButtonPressed()
        {
            //We need a way to disable the back button from dismissing this popup.. dialog.

            return true;

        }
    }
}
