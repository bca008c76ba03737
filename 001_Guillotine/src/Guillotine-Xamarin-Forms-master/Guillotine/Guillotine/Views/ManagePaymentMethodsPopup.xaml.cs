/*
 * Builds the payment-method popup by loading its XAML layout and storing the named frames, entries
 * and pickers in fields, then supplies static accessor helpers for the bindable state of
 * ManagePaymentMethodsPopupViewModel. Each getter returns a pair: the property value and a flag
 * that is true only when the view model, and for the three label properties the nested
 * PaymentMethodsVMObject as well, is present. Each setter writes a value back to the view model
 * and does nothing when it is null. Each Source helper returns the object whose change
 * notifications a caller should observe for that property. The view model itself is the source for
 * every property except the three labels, which also have a second source, the nested
 * PaymentMethodsVMObject.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class ManagePaymentMethodsPopup : PopupPage
    {
		/// <summary>
		/// Loads the XAML layout and then resolves every named element into its field, so the
		/// fields are usable only after this has run.
		/// </summary>
		private void __InitComponentRuntime()
		{
			// LoadFromXaml has to run first because the named elements exist and can be found only
			// after the layout has been loaded; calling FindByName before it would leave every
			// field null.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof (global::Guillotine.Views.ManagePaymentMethodsPopup));
			// Each lookup gets the element registered under that exact XAML name and casts it to
			// the requested type, so a renamed element leaves its field null and an element of a
			// different type fails the cast.
			GuillotineManagePaymentMethodsPopupPage = this.FindByName<global::Rg.Plugins.Popup.Pages.PopupPage>("GuillotineManagePaymentMethodsPopupPage");
			CreditCardFrame = this.FindByName<global::Xamarin.Forms.Frame>("CreditCardFrame");
			// The pickers are looked up with the Picker type, so the element named here must be
			// declared as a Picker in the layout.
			CreditCardPicker = this.FindByName<global::Xamarin.Forms.Picker>("CreditCardPicker");
			CardNumberFrame = this.FindByName<global::Xamarin.Forms.Frame>("CardNumberFrame");
			// Entries are resolved the same way; if a Frame or Entry name changes in the XAML, the
			// string here must change with it.
			CardNumberEntry = this.FindByName<global::Xamarin.Forms.Entry>("CardNumberEntry");
			// From here on, frames and the controls inside them come in pairs, a Frame followed by
			// its Entry or Picker. Adding a field means adding both lines.
			ExpiryMonthFrame = this.FindByName<global::Xamarin.Forms.Frame>("ExpiryMonthFrame");
			ExpiryMonthPicker = this.FindByName<global::Xamarin.Forms.Picker>("ExpiryMonthPicker");
			ExpiryYearFrame = this.FindByName<global::Xamarin.Forms.Frame>("ExpiryYearFrame");
			ExpiryYearPicker = this.FindByName<global::Xamarin.Forms.Picker>("ExpiryYearPicker");
			FirstNameFrame = this.FindByName<global::Xamarin.Forms.Frame>("FirstNameFrame");
			FirstNameEntry = this.FindByName<global::Xamarin.Forms.Entry>("FirstNameEntry");
			LastNameFrame = this.FindByName<global::Xamarin.Forms.Frame>("LastNameFrame");
			LastNameEntry = this.FindByName<global::Xamarin.Forms.Entry>("LastNameEntry");
			AddressFrame = this.FindByName<global::Xamarin.Forms.Frame>("AddressFrame");
			AddressEntry = this.FindByName<global::Xamarin.Forms.Entry>("AddressEntry");
			Address2Frame = this.FindByName<global::Xamarin.Forms.Frame>("Address2Frame");
			Address2Entry = this.FindByName<global::Xamarin.Forms.Entry>("Address2Entry");
			CityFrame = this.FindByName<global::Xamarin.Forms.Frame>("CityFrame");
			CityEntry = this.FindByName<global::Xamarin.Forms.Entry>("CityEntry");
			// State and country use pickers rather than entries, so their fields hold Picker
			// references.
			StateFrame = this.FindByName<global::Xamarin.Forms.Frame>("StateFrame");
			StatePicker = this.FindByName<global::Xamarin.Forms.Picker>("StatePicker");
			CountryFrame = this.FindByName<global::Xamarin.Forms.Frame>("CountryFrame");
			CountryPicker = this.FindByName<global::Xamarin.Forms.Picker>("CountryPicker");
			ZipFrame = this.FindByName<global::Xamarin.Forms.Frame>("ZipFrame");
			ZipEntry = this.FindByName<global::Xamarin.Forms.Entry>("ZipEntry");
		}
		/// <summary>
		/// Returns (PageAppearingCommand, true) when a view model is given, and (null, false) when
		/// it is null, so the flag tells "no view model" apart from "command is null".
		/// </summary>
		private static global::System.ValueTuple<global::MvvmHelpers.Commands.AsyncCommand, bool> GetPageAppearingCommand(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			// _this is a second reference to the same object; the property is read through it once
			// the type test succeeds.
			var _this = a;
			// The type test fails only when a is null, because the parameter is already statically
			// this view model type. It is therefore a null check.
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<global::MvvmHelpers.Commands.AsyncCommand, bool>(_this.PageAppearingCommand, true);
			// default here is the tuple (null, false). The false flag is what callers check.
			return default;
		}

		/// <summary>
		/// Returns the view model itself as the object to observe for changes to
		/// PageAppearingCommand. It returns null if a is null.
		/// </summary>
		private static object PageAppearingCommandSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Same shape as the appearing-command getter: (CloseCommand, true) for a non-null view
		/// model, otherwise (null, false).
		/// </summary>
		private static global::System.ValueTuple<global::MvvmHelpers.Commands.AsyncCommand, bool> GetCloseCommand(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<global::MvvmHelpers.Commands.AsyncCommand, bool>(_this.CloseCommand, true);
			return default;
		}

		/// <summary>
		/// The close command is read directly off the view model, so the view model is the only
		/// object to watch for it.
		/// </summary>
		private static object CloseCommandSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// For a bool property, the default result is (false, false). Only the second item shows
		/// whether false came from the view model or from a missing one.
		/// </summary>
		private static global::System.ValueTuple<bool, bool> GetShowUserHasSavedPaymentMethodSection(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<bool, bool>(_this.ShowUserHasSavedPaymentMethodSection, true);
			return default;
		}

		/// <summary>
		/// Writes c into ShowUserHasSavedPaymentMethodSection. When a is null the assignment is
		/// skipped and no error is raised.
		/// </summary>
		private static void SetShowUserHasSavedPaymentMethodSection(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, bool c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.ShowUserHasSavedPaymentMethodSection = c;
			// The setter reports nothing back, so a caller cannot tell a skipped write from a
			// successful one.
			return;
		}

		/// <summary>
		/// The view model is the object to observe for this visibility flag.
		/// </summary>
		private static object ShowUserHasSavedPaymentMethodSectionSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Reads a label from the nested PaymentMethodsVMObject, so the flag is true only when both
		/// links in the chain are non-null.
		/// </summary>
		private static global::System.ValueTuple<string, bool> GetCreditCardTypeLabel(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			// The outer test checks the view model for null. The inner test checks that
			// PaymentMethodsVMObject is a non-null PaymentMethodsVM, and the label is read from
			// that match.
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item1)
				if (_this.PaymentMethodsVMObject is global::Guillotine.Shared.Models.PaymentMethodsVM __item2)
					return new global::System.ValueTuple<string, bool>(__item2.CreditCardTypeLabel, true);
			// Reached when either link is missing. With a view model whose PaymentMethodsVMObject
			// is null, the result is (null, false) rather than an exception.
			return default;
		}

		/// <summary>
		/// First link of the label's path: changes to PaymentMethodsVMObject on the view model are
		/// observed here.
		/// </summary>
		private static object CreditCardTypeLabelSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Second link of the label's path: returns the nested object so that changes to
		/// CreditCardTypeLabel on it can be observed. Unlike the getter, it reads the property
		/// without a null test, so a must not be null.
		/// </summary>
		private static object CreditCardTypeLabelPaymentMethodSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a.PaymentMethodsVMObject;
		}

		/// <summary>
		/// Same two-level read as the card type label, for CreditCardNumberLabel. Both the view
		/// model and PaymentMethodsVMObject must be present for a true flag.
		/// </summary>
		private static global::System.ValueTuple<string, bool> GetCreditCardNumberLabel(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item1)
				if (_this.PaymentMethodsVMObject is global::Guillotine.Shared.Models.PaymentMethodsVM __item2)
					return new global::System.ValueTuple<string, bool>(__item2.CreditCardNumberLabel, true);
			return default;
		}

		private static object CreditCardNumberLabelSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the nested object for observing CreditCardNumberLabel. A null a is not handled
		/// here.
		/// </summary>
		private static object CreditCardNumberLabelPaymentMethodSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a.PaymentMethodsVMObject;
		}

		/// <summary>
		/// Two-level read of CreditCardExpiryDateLabel. A missing view model or nested object gives
		/// (null, false).
		/// </summary>
		private static global::System.ValueTuple<string, bool> GetCreditCardExpiryDateLabel(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item1)
				if (_this.PaymentMethodsVMObject is global::Guillotine.Shared.Models.PaymentMethodsVM __item2)
					return new global::System.ValueTuple<string, bool>(__item2.CreditCardExpiryDateLabel, true);
			return default;
		}

		private static object CreditCardExpiryDateLabelSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the nested object for observing the expiry date label. It expects a non-null
		/// view model.
		/// </summary>
		private static object CreditCardExpiryDateLabelPaymentMethodSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a.PaymentMethodsVMObject;
		}

		/// <summary>
		/// Returns (DeletePaymentMethodCommand, true) for a non-null view model, otherwise (null,
		/// false).
		/// </summary>
		private static global::System.ValueTuple<global::MvvmHelpers.Commands.AsyncCommand, bool> GetDeletePaymentMethodCommand(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<global::MvvmHelpers.Commands.AsyncCommand, bool>(_this.DeletePaymentMethodCommand, true);
			return default;
		}

		private static object DeletePaymentMethodCommandSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Reads the second visibility flag. As with the first, (false, false) means no view model,
		/// while (false, true) means the property itself is false.
		/// </summary>
		private static global::System.ValueTuple<bool, bool> GetShowUserDoesNotHaveSavedPaymentMethodSection(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<bool, bool>(_this.ShowUserDoesNotHaveSavedPaymentMethodSection, true);
			return default;
		}

		/// <summary>
		/// Writes the flag back to the view model. Nothing changes when a is null.
		/// </summary>
		private static void SetShowUserDoesNotHaveSavedPaymentMethodSection(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, bool c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.ShowUserDoesNotHaveSavedPaymentMethodSection = c;
			return;
		}

		private static object ShowUserDoesNotHaveSavedPaymentMethodSectionSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the CreditCards collection reference itself, not a copy, so changes made through
		/// the returned collection are made to the view model's collection.
		/// </summary>
		private static global::System.ValueTuple<global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup>, bool> GetCreditCards(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup>, bool>(_this.CreditCards, true);
			return default;
		}

		/// <summary>
		/// Replaces the whole CreditCards collection on the view model instead of editing its
		/// items. When a is null the call has no effect.
		/// </summary>
		private static void SetCreditCards(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup> c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.CreditCards = c;
			return;
		}

		private static object CreditCardsSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the selected Lookup for the card type. A null first item with a true flag means
		/// the view model is present but nothing is selected.
		/// </summary>
		private static global::System.ValueTuple<global::Guillotine.Shared.Models.Lookup, bool> GetCreditCard(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<global::Guillotine.Shared.Models.Lookup, bool>(_this.CreditCard, true);
			return default;
		}

		/// <summary>
		/// Stores the chosen Lookup, which may be null, on the view model.
		/// </summary>
		private static void SetCreditCard(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, global::Guillotine.Shared.Models.Lookup c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.CreditCard = c;
			return;
		}

		private static object CreditCardSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the card number text as held by the view model. A null string with a true flag
		/// is a real value, not a failure.
		/// </summary>
		private static global::System.ValueTuple<string, bool> GetCardNumber(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<string, bool>(_this.CardNumber, true);
			return default;
		}

		/// <summary>
		/// Writes whatever string arrives, including null or empty text. No validation or
		/// formatting is done here.
		/// </summary>
		private static void SetCardNumber(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, string c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.CardNumber = c;
			return;
		}

		private static object CardNumberSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the expiry-month lookup collection by reference, with the same flag rule as the
		/// other collection getters.
		/// </summary>
		private static global::System.ValueTuple<global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup>, bool> GetCreditCardExpiryMonths(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup>, bool>(_this.CreditCardExpiryMonths, true);
			return default;
		}

		/// <summary>
		/// Swaps in a new expiry-month collection when a view model is present.
		/// </summary>
		private static void SetCreditCardExpiryMonths(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup> c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.CreditCardExpiryMonths = c;
			return;
		}

		private static object CreditCardExpiryMonthsSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the selected expiry month, a Lookup that may itself be null.
		/// </summary>
		private static global::System.ValueTuple<global::Guillotine.Shared.Models.Lookup, bool> GetCreditCardExpiryMonth(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<global::Guillotine.Shared.Models.Lookup, bool>(_this.CreditCardExpiryMonth, true);
			return default;
		}

		/// <summary>
		/// Stores the selected month on the view model. A null a is ignored.
		/// </summary>
		private static void SetCreditCardExpiryMonth(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, global::Guillotine.Shared.Models.Lookup c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.CreditCardExpiryMonth = c;
			return;
		}

		private static object CreditCardExpiryMonthSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the expiry-year collection by reference, or (null, false) without a view model.
		/// </summary>
		private static global::System.ValueTuple<global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup>, bool> GetCreditCardExpiryYears(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup>, bool>(_this.CreditCardExpiryYears, true);
			return default;
		}

		/// <summary>
		/// Replaces the expiry-year collection when a view model is present.
		/// </summary>
		private static void SetCreditCardExpiryYears(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup> c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.CreditCardExpiryYears = c;
			return;
		}

		private static object CreditCardExpiryYearsSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the selected expiry year in the same value-and-flag form.
		/// </summary>
		private static global::System.ValueTuple<global::Guillotine.Shared.Models.Lookup, bool> GetCreditCardExpiryYear(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<global::Guillotine.Shared.Models.Lookup, bool>(_this.CreditCardExpiryYear, true);
			return default;
		}

		/// <summary>
		/// Stores the selected year. Nothing happens without a view model.
		/// </summary>
		private static void SetCreditCardExpiryYear(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, global::Guillotine.Shared.Models.Lookup c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.CreditCardExpiryYear = c;
			return;
		}

		private static object CreditCardExpiryYearSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// The name and address getters from here on all follow one pattern: the string as stored,
		/// paired with true, or (null, false) when a is null.
		/// </summary>
		private static global::System.ValueTuple<string, bool> GetFirstName(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<string, bool>(_this.FirstName, true);
			return default;
		}

		/// <summary>
		/// Passes the first name through to the view model unchanged.
		/// </summary>
		private static void SetFirstName(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, string c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.FirstName = c;
			return;
		}

		private static object FirstNameSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns LastName with the presence flag.
		/// </summary>
		private static global::System.ValueTuple<string, bool> GetLastName(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<string, bool>(_this.LastName, true);
			return default;
		}

		/// <summary>
		/// Writes LastName. A null view model skips the write.
		/// </summary>
		private static void SetLastName(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, string c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.LastName = c;
			return;
		}

		private static object LastNameSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the first address line with the presence flag.
		/// </summary>
		private static global::System.ValueTuple<string, bool> GetAddress(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<string, bool>(_this.Address, true);
			return default;
		}

		/// <summary>
		/// Writes the first address line unchanged.
		/// </summary>
		private static void SetAddress(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, string c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.Address = c;
			return;
		}

		private static object AddressSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns Address2. An empty or null value is returned as-is with a true flag.
		/// </summary>
		private static global::System.ValueTuple<string, bool> GetAddress2(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<string, bool>(_this.Address2, true);
			return default;
		}

		/// <summary>
		/// Writes Address2 without treating empty text specially.
		/// </summary>
		private static void SetAddress2(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, string c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.Address2 = c;
			return;
		}

		private static object Address2Source(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns City with the presence flag.
		/// </summary>
		private static global::System.ValueTuple<string, bool> GetCity(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<string, bool>(_this.City, true);
			return default;
		}

		/// <summary>
		/// Writes City. Nothing happens when a is null.
		/// </summary>
		private static void SetCity(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, string c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.City = c;
			return;
		}

		private static object CitySource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the States lookup collection by reference.
		/// </summary>
		private static global::System.ValueTuple<global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup>, bool> GetStates(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup>, bool>(_this.States, true);
			return default;
		}

		/// <summary>
		/// Replaces the States collection. Because the view model is the source for States,
		/// observing it picks up the new reference.
		/// </summary>
		private static void SetStates(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup> c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.States = c;
			return;
		}

		private static object StatesSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the selected state Lookup, which may be null even when the flag is true.
		/// </summary>
		private static global::System.ValueTuple<global::Guillotine.Shared.Models.Lookup, bool> GetState(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<global::Guillotine.Shared.Models.Lookup, bool>(_this.State, true);
			return default;
		}

		/// <summary>
		/// Stores the selected state on the view model.
		/// </summary>
		private static void SetState(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, global::Guillotine.Shared.Models.Lookup c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.State = c;
			return;
		}

		private static object StateSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the Countries lookup collection by reference.
		/// </summary>
		private static global::System.ValueTuple<global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup>, bool> GetCountries(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup>, bool>(_this.Countries, true);
			return default;
		}

		/// <summary>
		/// Replaces the Countries collection when a view model is present.
		/// </summary>
		private static void SetCountries(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, global::MvvmHelpers.ObservableRangeCollection<global::Guillotine.Shared.Models.Lookup> c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.Countries = c;
			return;
		}

		private static object CountriesSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the selected country Lookup in value-and-flag form.
		/// </summary>
		private static global::System.ValueTuple<global::Guillotine.Shared.Models.Lookup, bool> GetCountry(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<global::Guillotine.Shared.Models.Lookup, bool>(_this.Country, true);
			return default;
		}

		/// <summary>
		/// Stores the selected country. The States collection is not touched here.
		/// </summary>
		private static void SetCountry(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, global::Guillotine.Shared.Models.Lookup c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.Country = c;
			return;
		}

		private static object CountrySource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}

		/// <summary>
		/// Returns the postal code text with the presence flag.
		/// </summary>
		private static global::System.ValueTuple<string, bool> GetZip(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				return new global::System.ValueTuple<string, bool>(_this.Zip, true);
			return default;
		}

		/// <summary>
		/// Writes the postal code text as given, with no length or format check in this method.
		/// </summary>
		private static void SetZip(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a, string c)
		{
			var _this = a;
			if (a is global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel __item)
				_this.Zip = c;
			return;
		}

		/// <summary>
		/// The view model is the object to observe for Zip changes. It returns null when a is null.
		/// </summary>
		private static object ZipSource(global::Guillotine.ViewModels.ManagePaymentMethodsPopupViewModel a)
		{
			return a;
		}
	}
}
