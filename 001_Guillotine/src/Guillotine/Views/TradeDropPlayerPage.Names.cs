using Xamarin.Forms;

namespace Guillotine.Views
{
    // The named element that InitializeComponent (Guillotine/Guillotine/Views/TradeDropPlayerPage.InitializeComponent.xaml.cs) builds in
    // code and assigns; the page has no .xaml to declare it.
    public partial class TradeDropPlayerPage : ContentPage
    {
        /// <summary>
        /// InitializeComponent assigns this field, so the name must stay as it is.
        /// </summary>
        private TradeDropPlayerPage GuillotineTradeDropPlayerPage;
    }
}
