using Xamarin.Forms;

namespace Guillotine.Views
{
    // What InitializeComponent (Views/TradeSubmitPage.xaml.cs) assigns: the page's named
    // element, and the fields of the nested row-template loader (Guillotine/Views/TradeSubmitPage.xaml.cs)
    // that it fills: the page and the chain of parent elements the template looks names and resources up in.
    public partial class TradeSubmitPage : ContentPage
    {
        private TradeSubmitPage GuillotineTradeSubmitPage;

        private sealed partial class RosteredPlayerTemplate
        {
            internal TradeSubmitPage root;
            internal object[] parentValues;
        }
    }
}
