/*
 * Holds the state behind the add-funds popup. This includes flags that choose which panel shows,
 * the balance and deposit text, the saved-versus-new card choice, and the card and card-holder
 * inputs. Each settable property writes its backing field through SetProperty, which raises a
 * change notification only when the value differs, so the popup's bindings refresh. The view binds
 * to these properties by their exact string names, so a rename must be mirrored in those binding
 * paths. AddFundsVMObject is the one member with no field of its own; it forwards to
 * Account.AddFundsVM.
 */
using System.Linq;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.ObjectModel;
using Guillotine.Views;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Guillotine.Shared.Models;

namespace Guillotine.ViewModels
{
    public class AddFundsPopupViewModel : BaseViewModel
    {
        #region Constructor
        #endregion

        #region Bindable Properties

		/// <summary>
		/// Each of the three visibility flags drives its own panel independently, so keeping them
		/// mutually exclusive is up to whoever sets them.
		/// </summary>
		bool showLocationNotAvilableMessageOnly;
        public bool ShowLocationNotAvilableMessageOnly
        {
            get => showLocationNotAvilableMessageOnly;
            set => SetProperty(ref showLocationNotAvilableMessageOnly, value);
        }

		bool showGeoblockedMessageOnly;
        public bool ShowGeoblockedMessageOnly
        {
            get => showGeoblockedMessageOnly;
            set => SetProperty(ref showGeoblockedMessageOnly, value);
        }

		string geoblockedMessage;
        public string GeoblockedMessage
        {
            get => geoblockedMessage;
            set => SetProperty(ref geoblockedMessage, value);
        }

		bool showAddFundsForm;
        public bool ShowAddFundsForm
        {
            get => showAddFundsForm;
            set => SetProperty(ref showAddFundsForm, value);
        }

		string accountBalance;
        public string AccountBalance
        {
            get => accountBalance;
            set => SetProperty(ref accountBalance, value);
        }

		/// <summary>
		/// Kept as the raw entry text, and this class does no parsing or range check on it.
		/// </summary>
		string depositAmount;
        public string DepositAmount
        {
            get => depositAmount;
            set => SetProperty(ref depositAmount, value);
        }

		/// <summary>
		/// This property has no backing field and reads Account.AddFundsVM on every access, so
		/// replacing that object raises no notification from here. Bindings through it, such as
		/// AddFundsVMObject.CCInfoFound, update only from that object's own notifications.
		/// </summary>
		public AddFundsViewModel AddFundsVMObject {
			get => Account.AddFundsVM;
		}

		/// <summary>
		/// This flag and NewCreditCardSelected back two radio buttons in one group, so picking one
		/// in the view sets one flag and clears the other.
		/// </summary>
		bool savedCreditCardSelected;
        public bool SavedCreditCardSelected
        {
            get => savedCreditCardSelected;
            set => SetProperty(ref savedCreditCardSelected, value);
        }

		bool newCreditCardSelected;
        public bool NewCreditCardSelected
        {
            get => newCreditCardSelected;
            set => SetProperty(ref newCreditCardSelected, value);
        }

        private MvvmHelpers.ObservableRangeCollection<Lookup> creditCards;
        public MvvmHelpers.ObservableRangeCollection<Lookup> CreditCards
        {
            get => creditCards;
            set => SetProperty(ref creditCards, value);
        }

		/// <summary>
		/// This is the picker's selection, and it is written back from the picker. To show as
		/// selected, it has to be one of the items in CreditCards.
		/// </summary>
		Lookup creditCard;
        public Lookup CreditCard
        {
            get => creditCard;
            set => SetProperty(ref creditCard, value);
        }

		string cardNumber;
        public string CardNumber
        {
            get => cardNumber;
            set => SetProperty(ref cardNumber, value);
        }

		string cardCVV;
        public string CardCVV
        {
            get => cardCVV;
            set => SetProperty(ref cardCVV, value);
        }

        /// <summary>
        /// The month list, the year list and their selections pair up the same way as CreditCards
        /// and CreditCard.
        /// </summary>
        private MvvmHelpers.ObservableRangeCollection<Lookup> creditCardExpiryMonths;
        public MvvmHelpers.ObservableRangeCollection<Lookup> CreditCardExpiryMonths
        {
            get => creditCardExpiryMonths;
            set => SetProperty(ref creditCardExpiryMonths, value);
        }

		Lookup creditCardExpiryMonth;
        public Lookup CreditCardExpiryMonth
        {
            get => creditCardExpiryMonth;
            set => SetProperty(ref creditCardExpiryMonth, value);
        }

        private MvvmHelpers.ObservableRangeCollection<Lookup> creditCardExpiryYears;
        public MvvmHelpers.ObservableRangeCollection<Lookup> CreditCardExpiryYears
        {
            get => creditCardExpiryYears;
            set => SetProperty(ref creditCardExpiryYears, value);
        }

		Lookup creditCardExpiryYear;
        public Lookup CreditCardExpiryYear
        {
            get => creditCardExpiryYear;
            set => SetProperty(ref creditCardExpiryYear, value);
        }

		string firstName;
        public string FirstName
        {
            get => firstName;
            set => SetProperty(ref firstName, value);
        }

		string lastName;
        public string LastName
        {
            get => lastName;
            set => SetProperty(ref lastName, value);
        }
        #endregion
    }
}
