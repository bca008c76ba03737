using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Guillotine.Views
{
    // What InitializeComponent (Guillotine/Views/LeagueTransactionsPopup.xaml.cs) builds in code:
    // the popup's named elements, the handler of the arrow beside the teams picker, and the row-template loader
    // it hands to the transactions list.
    public partial class LeagueTransactionsPopup : PopupPage
    {
        private LeagueTransactionsPopup GuillotineLeagueTransactionsPopup;
        private Picker TeamsPicker;

        // The drop-down arrow opens the teams picker it sits beside.
        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Focusing a Picker opens its selection list, so the arrow acts like a tap on the
            // picker.
            TeamsPicker.Focus();
        }

        // One transaction row: the page's transaction template (Guillotine/Views/LeagueTransactionsPopup.TransactionItemTemplate.xaml.cs).
        private sealed class TransactionRowLoader
        {
            internal LeagueTransactionsPopup root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // Each call builds a fresh template and returns its content, so every row gets its
                // own views. parentValues is not read here.
                return root.CreateTransactionItemTemplate().CreateContent();
            }
        }
    }
}
