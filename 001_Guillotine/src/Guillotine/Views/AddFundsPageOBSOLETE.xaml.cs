/*
 * Builds the add-funds screen in code: Appearing and Disappearing fire view-model commands, bound
 * flags choose between the location message, the geoblock message and the form, and each entry and
 * picker binds by property name to the page's binding context.
 */
using Guillotine.ViewModels;
using Syncfusion.SfPicker.XForms;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class AddFundsPage : ContentPage
    {
        private void InitializeComponent()
        {
            var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(AddFundsViewModel.PageAppearingCommand));
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior { EventName = nameof(Disappearing) };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(AddFundsViewModel.CloseCommand));
            Behaviors.Add(disappearingBehavior);

            var locationNotAvailableLabel = new Label
            {
                Text = "Your location could not be determined.",
                HorizontalTextAlignment = TextAlignment.Center
            };
            locationNotAvailableLabel.SetBinding(IsVisibleProperty, nameof(AddFundsViewModel.ShowLocationNotAvilableMessageOnly));

            var geoblockedLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            geoblockedLabel.SetBinding(IsVisibleProperty, nameof(AddFundsViewModel.ShowGeoblockedMessageOnly));
            geoblockedLabel.SetBinding(Label.TextProperty, nameof(AddFundsViewModel.GeoblockedMessage));

            var accountBalanceLabel = new Label { FontAttributes = FontAttributes.Bold };
            accountBalanceLabel.SetBinding(Label.TextProperty, nameof(AddFundsViewModel.AccountBalance));

            var creditCardPicker = CreatePicker("Credit Card", nameof(AddFundsViewModel.CreditCards), nameof(AddFundsViewModel.CreditCard));
            var expiryMonthPicker = CreatePicker("Expiry Month", nameof(AddFundsViewModel.CreditCardExpiryMonths), nameof(AddFundsViewModel.CreditCardExpiryMonth));
            var expiryYearPicker = CreatePicker("Expiry Year", nameof(AddFundsViewModel.CreditCardExpiryYears), nameof(AddFundsViewModel.CreditCardExpiryYear));
            var statePicker = CreatePicker("State", nameof(AddFundsViewModel.States), nameof(AddFundsViewModel.State));
            var countryPicker = CreatePicker("Country", nameof(AddFundsViewModel.Countries), nameof(AddFundsViewModel.Country));

            var addFundsButton = new Button { Text = "Add Funds" };
            addFundsButton.SetBinding(Button.CommandProperty, nameof(AddFundsViewModel.AddFundsCommand));

            var validationLabel = new Label { TextColor = Color.Red };
            validationLabel.SetBinding(IsVisibleProperty, nameof(AddFundsViewModel.ShowValidationMessage), BindingMode.OneWay);
            validationLabel.SetBinding(Label.TextProperty, nameof(AddFundsViewModel.ValidationMessage));

            var addFundsForm = new StackLayout
            {
                Spacing = 10,
                Children =
                {
                    accountBalanceLabel,
                    CreateEntry("Deposit Amount", nameof(AddFundsViewModel.DepositAmount), Keyboard.Numeric),
                    creditCardPicker,
                    CreateEntry("Card Number", nameof(AddFundsViewModel.CardNumber), Keyboard.Numeric),
                    expiryMonthPicker,
                    expiryYearPicker,
                    CreateEntry("First Name", nameof(AddFundsViewModel.FirstName)),
                    CreateEntry("Last Name", nameof(AddFundsViewModel.LastName)),
                    CreateEntry("Address", nameof(AddFundsViewModel.Address)),
                    CreateEntry("Address 2", nameof(AddFundsViewModel.Address2)),
                    CreateEntry("City", nameof(AddFundsViewModel.City)),
                    statePicker,
                    countryPicker,
                    CreateEntry("Zip", nameof(AddFundsViewModel.Zip)),
                    addFundsButton,
                    validationLabel
                }
            };
            addFundsForm.SetBinding(IsVisibleProperty, nameof(AddFundsViewModel.ShowAddFundsForm));

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(20),
                    Children =
                    {
                        locationNotAvailableLabel,
                        geoblockedLabel,
                        addFundsForm
                    }
                }
            };
        }

        private static Entry CreateEntry(string placeholder, string path, Keyboard keyboard = null)
        {
            var entry = new Entry { Placeholder = placeholder };
            // A null keyboard leaves the entry's default keyboard in place.
            if (keyboard != null)
            {
                entry.Keyboard = keyboard;
            }
            entry.SetBinding(Entry.TextProperty, path);
            return entry;
        }

        private static Picker CreatePicker(string title, string itemsPath, string selectedItemPath)
        {
            var picker = new Picker { Title = title };
            picker.SetBinding(Picker.ItemsSourceProperty, itemsPath);
            picker.SetBinding(Picker.SelectedItemProperty, selectedItemPath);
            return picker;
        }
    }
}
