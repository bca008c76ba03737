/*
 * Builds the add-funds popup in code and ties each control to the view model through string
 * binding paths resolved against the binding context. The Appearing event is routed to a command,
 * both close buttons share one command, and visibility follows the view model's flags and the
 * saved-card flag. Entries and pickers write user input back into the matching view model
 * properties, so no input is stored on the page beyond the controls themselves.
 */
using MvvmHelpers.Commands;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;

namespace Guillotine.Views {
    public partial class AddFundsPopup : PopupPage {
        #region Private Fields
		#endregion

		#region Layout
		/// <summary>
		/// Builds the messages, balance, deposit amount, credit card and card holder parts of the popup.
		/// </summary>
		private View CreateAddFundsLayout() {
			// Routes the page's Appearing event to the bound PageAppearingCommand. Every call to
			// this method adds one more such behavior to the page.
			var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
			appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
			Behaviors.Add(appearingBehavior);

			var headerCloseButton = new Button { Text = "X", HorizontalOptions = LayoutOptions.End };
			headerCloseButton.SetBinding(Button.CommandProperty, "CloseCommand");

			// Unlike the header X, this button has no visibility binding. It therefore stays
			// visible alongside whichever message or form is showing.
			var messageCloseButton = new Button { Text = "Close" };
			messageCloseButton.SetBinding(Button.CommandProperty, "CloseCommand");

			var locationMessage = new StackLayout {
				Children = { new Label { Text = "Your location is not available." } }
			};
			// This path repeats the view model property name exactly. If either side is renamed
			// alone, the binding quietly stops working.
			locationMessage.SetBinding(IsVisibleProperty, "ShowLocationNotAvilableMessageOnly");

			var geoblockedLabel = new Label();
			geoblockedLabel.SetBinding(Label.TextProperty, "GeoblockedMessage");
			var geoblockedMessage = new StackLayout { Children = { geoblockedLabel } };
			geoblockedMessage.SetBinding(IsVisibleProperty, "ShowGeoblockedMessageOnly");

			var balanceLabel = new Label();
			balanceLabel.SetBinding(Label.TextProperty, "AccountBalance");

			// Entry text binds two-way by default, so typing updates DepositAmount as raw text.
			// The numeric keyboard only sets the on-screen keyboard and does no parsing.
			DepositAmountEntry = new Entry { Placeholder = "Deposit Amount", Keyboard = Keyboard.Numeric };
			DepositAmountEntry.SetBinding(Entry.TextProperty, "DepositAmount");
			DepositAmountFrame = new Frame { Content = DepositAmountEntry };

			// Both radio buttons sit in cardChoice with no group name, so Xamarin.Forms treats
			// them as one group where checking one unchecks the other.
			var savedCardRadio = new RadioButton { Content = "Saved Card" };
			savedCardRadio.SetBinding(RadioButton.IsCheckedProperty, "SavedCreditCardSelected");

			var savedCardNumberLabel = new Label();
			savedCardNumberLabel.SetBinding(IsVisibleProperty, "AddFundsVMObject.CCInfoFound");
			savedCardNumberLabel.SetBinding(Label.TextProperty, "AddFundsVMObject.CardNumber");

			var newCardRadio = new RadioButton { Content = "New Card" };
			// The New Card option and the saved number appear only when saved card data exists.
			// Because cardChoice hides on the same flag, only the manual card fields remain
			// without that data.
			newCardRadio.SetBinding(IsVisibleProperty, "AddFundsVMObject.CCInfoFound");
			newCardRadio.SetBinding(RadioButton.IsCheckedProperty, "NewCreditCardSelected");

			var cardChoice = new StackLayout { Children = { savedCardRadio, savedCardNumberLabel, newCardRadio } };
			cardChoice.SetBinding(IsVisibleProperty, "AddFundsVMObject.CCInfoFound");

			// With no ItemDisplayBinding set, each Lookup is shown by its ToString text.
			// SelectedItem binds two-way by default and writes the chosen Lookup into CreditCard.
			CreditCardPicker = new Picker { Title = "Credit Card" };
			CreditCardPicker.SetBinding(Picker.ItemsSourceProperty, "CreditCards");
			CreditCardPicker.SetBinding(Picker.SelectedItemProperty, "CreditCard");
			CreditCardFrame = new Frame { Content = CreditCardPicker };

			CardNumberEntry = new Entry { Placeholder = "Card Number", Keyboard = Keyboard.Numeric };
			CardNumberEntry.SetBinding(Entry.TextProperty, "CardNumber");
			CardNumberFrame = new Frame { Content = CardNumberEntry };

			CardCVVEntry = new Entry { Placeholder = "CVV", Keyboard = Keyboard.Numeric };
			CardCVVEntry.SetBinding(Entry.TextProperty, "CardCVV");
			CardCVVFrame = new Frame { Content = CardCVVEntry };

			// The month and year pickers follow the same list-plus-selection pattern as the credit
			// card picker.
			ExpiryMonthPicker = new Picker { Title = "Month" };
			ExpiryMonthPicker.SetBinding(Picker.ItemsSourceProperty, "CreditCardExpiryMonths");
			ExpiryMonthPicker.SetBinding(Picker.SelectedItemProperty, "CreditCardExpiryMonth");
			ExpiryMonthFrame = new Frame { Content = ExpiryMonthPicker };

			ExpiryYearPicker = new Picker { Title = "Year" };
			ExpiryYearPicker.SetBinding(Picker.ItemsSourceProperty, "CreditCardExpiryYears");
			ExpiryYearPicker.SetBinding(Picker.SelectedItemProperty, "CreditCardExpiryYear");
			ExpiryYearFrame = new Frame { Content = ExpiryYearPicker };

			FirstNameEntry = new Entry { Placeholder = "First Name" };
			FirstNameEntry.SetBinding(Entry.TextProperty, "FirstName");
			FirstNameFrame = new Frame { Content = FirstNameEntry };

			LastNameEntry = new Entry { Placeholder = "Last Name" };
			LastNameEntry.SetBinding(Entry.TextProperty, "LastName");
			LastNameFrame = new Frame { Content = LastNameEntry };

			// When ShowAddFundsForm is false, everything from the balance to the last-name field
			// hides together, leaving only the message panels and the close buttons.
			var addFundsForm = new StackLayout {
				Children = {
					balanceLabel,
					DepositAmountFrame,
					cardChoice,
					CreditCardFrame,
					CardNumberFrame,
					CardCVVFrame,
					ExpiryMonthFrame,
					ExpiryYearFrame,
					FirstNameFrame,
					LastNameFrame
				}
			};
			addFundsForm.SetBinding(IsVisibleProperty, "ShowAddFundsForm");

			// The order of the children sets the top-to-bottom order: the header close button, the
			// two messages, the message close button, and then the form.
			return new StackLayout {
				Children = {
					headerCloseButton,
					locationMessage,
					geoblockedMessage,
					messageCloseButton,
					addFundsForm
				}
			};
		}
		#endregion
	}
}
