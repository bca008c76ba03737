using Xamarin.Forms;

namespace Guillotine.Views
{
    // The named element that InitializeComponent (Views/TradeLandingPage.xaml.cs) builds in code and assigns;
    // the page has no .xaml to declare it.
    public partial class TradeLandingPage : ContentPage
    {
        private TradeLandingPage GuillotineTradeLandingPage;
    }
}
