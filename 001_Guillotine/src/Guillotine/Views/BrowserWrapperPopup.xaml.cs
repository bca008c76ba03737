/*
 * Shows a popup with a header title and a web view that loads the given URL. Callers await
 * PopupClosedTask, which completes with 1 when the page disappears.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class BrowserWrapperPopup : PopupPage
  {
    TaskCompletionSource<int> _taskCompletionSource;

    /// <summary>
    /// The task source is created in OnAppearing, so read this only after the popup has appeared;
    /// before that the field is null.
    /// </summary>
    public Task<int> PopupClosedTask => _taskCompletionSource.Task;

    public BrowserWrapperPopup(string title, string targetUrl)
    {
      InitializeComponent();

      CloseWhenBackgroundIsClicked = false;
      lblHeaderTitle.Text = title;
      wvBrowser.Source = targetUrl;
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      _taskCompletionSource = new TaskCompletionSource<int>();
    }

    protected override void OnDisappearing()
    {
      base.OnDisappearing();
      var result = 1;
      _taskCompletionSource.SetResult(result);
    }

    protected override bool OnBackButtonPressed()
    {
      // Returning true handles the hardware back button, so pressing it does not close the popup.
      return true;
    }
  }
}
