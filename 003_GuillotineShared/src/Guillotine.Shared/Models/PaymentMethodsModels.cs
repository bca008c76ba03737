namespace Guillotine.Shared.Models
{
    // Payment-method models the server returns in ResponseModel.Data (Account/GetPaymentMethodsVM,
    // Account/AddPaymentMethod); members are the ones their users read.

    public class PaymentMethodsVM
    {
        public bool SavedCreditCard { get; set; }
        public string CreditCardTypeLabel { get; set; }
        public string CreditCardNumberLabel { get; set; }
        public string CreditCardExpiryDateLabel { get; set; }
    }

    public class PaymentMethodsActionResult
    {
        public string Message { get; set; }
    }
}
