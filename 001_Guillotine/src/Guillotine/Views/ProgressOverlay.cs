using Xamarin.Forms;

namespace Guillotine.Views
{
    // Busy indicator named by TradeCreatePage's submit handler (Views/TradeCreatePage.xaml.cs):
    // Show marks the current page busy while the work runs, Hide clears it.
    public static class ProgressOverlay
    {
        static Page busyPage;

        public static void Show(string message)
        {
            busyPage = Application.Current?.MainPage;
            if (busyPage != null)
            {
                busyPage.IsBusy = true;
            }
        }

        public static void Hide()
        {
            if (busyPage != null)
            {
                busyPage.IsBusy = false;
                busyPage = null;
            }
        }
    }
}
