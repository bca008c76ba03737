using Xamarin.Forms;

namespace Guillotine.Views
{
    // What the page's player row template (Guillotine/Views/TradeLaunchPage.xaml.cs) reads:
    // the page, and the elements its list sits in, which the constructor hands it when it makes the list's DataTemplate.
    public partial class TradeLaunchPage : ContentPage
    {
        private sealed partial class AvailablePlayerRowLoader
        {
            internal TradeLaunchPage root;
            internal object[] parentValues;
        }
    }
}
