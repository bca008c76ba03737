using Xamarin.Forms;

namespace Guillotine.Views
{
    // The x:Name fields that CreateAddFundsLayout (the popup's card part, built in C#) assigns; the popup's .xaml holds the rest.
    public partial class AddFundsPopup
    {
        private Frame DepositAmountFrame;
        private Entry DepositAmountEntry;
        private Frame CreditCardFrame;
        private Picker CreditCardPicker;
        private Frame CardNumberFrame;
        private Entry CardNumberEntry;
        private Frame CardCVVFrame;
        private Entry CardCVVEntry;
        private Frame ExpiryMonthFrame;
        private Picker ExpiryMonthPicker;
        private Frame ExpiryYearFrame;
        private Picker ExpiryYearPicker;
        private Frame FirstNameFrame;
        private Entry FirstNameEntry;
        private Frame LastNameFrame;
        private Entry LastNameEntry;
    }
}
