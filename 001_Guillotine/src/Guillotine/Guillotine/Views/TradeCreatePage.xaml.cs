/*
 * Builds the trade-creation page in code, binding team headers, FAAB entry controls and two roster
 * lists to a new TradeCreateViewModel's properties and commands; visibility flags decide which
 * FAAB layout shows.
 */
using Guillotine.Controls;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    // Documentation for Xamarin.Forms contextual binding on XAML markup. https://docs.microsoft.com/en-us/xamarin/xamarin-forms/xaml/xamlc/binding-expressions
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TradeCreatePage : ContentPage
    {
        private ContentPage GuillotineTradeCreatePage;
        private Frame EntryFrame;
        /// <summary>
        /// Numeric entry that writes typed amounts back to FAABDollarsToTrade through a two-way
        /// binding.
        /// </summary>
        private BorderlessEntry TextBox;

        private void InitializeComponent()
        {
            GuillotineTradeCreatePage = this;
            BindingContext = new TradeCreateViewModel();

            var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PageAppearingCommand"));
            Behaviors.Add(appearingBehavior);

            var backButton = new Button { Text = "Back", HorizontalOptions = LayoutOptions.Start };
            backButton.SetBinding(Button.CommandProperty, new Binding("BackCommand"));

            var otherTeamHeader = new Label { HorizontalTextAlignment = TextAlignment.Center };
            otherTeamHeader.SetBinding(Label.TextProperty, new Binding("CreateTradeOfferPageVM.OtherTeamName"));
            otherTeamHeader.SetBinding(StyleProperty, new Binding("OtherTeamHeaderStyle"));
            var otherTeamTap = new TapGestureRecognizer();
            otherTeamTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ShowOtherTeamCommand"));
            otherTeamHeader.GestureRecognizers.Add(otherTeamTap);

            var offeringTeamHeader = new Label { HorizontalTextAlignment = TextAlignment.Center };
            offeringTeamHeader.SetBinding(Label.TextProperty, new Binding("CreateTradeOfferPageVM.OfferingTeamName"));
            offeringTeamHeader.SetBinding(StyleProperty, new Binding("OfferingTeamHeaderStyle"));
            var offeringTeamTap = new TapGestureRecognizer();
            offeringTeamTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ShowOfferingTeamCommand"));
            offeringTeamHeader.GestureRecognizers.Add(offeringTeamTap);

            var otherTeamUnderline = new BoxView { HeightRequest = 2 };
            otherTeamUnderline.SetBinding(StyleProperty, new Binding("OtherTeamUnderlineStyle"));

            var offeringTeamUnderline = new BoxView { HeightRequest = 2 };
            offeringTeamUnderline.SetBinding(StyleProperty, new Binding("OfferingTeamUnderlineStyle"));

            var teamHeaderGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            teamHeaderGrid.Children.Add(otherTeamHeader, 0, 0);
            teamHeaderGrid.Children.Add(offeringTeamHeader, 1, 0);
            teamHeaderGrid.Children.Add(otherTeamUnderline, 0, 1);
            teamHeaderGrid.Children.Add(offeringTeamUnderline, 1, 1);

            var addFaabLabel = new Label { Text = "Add FAAB dollars to trade", VerticalOptions = LayoutOptions.Center };
            var addFaabTap = new TapGestureRecognizer();
            addFaabTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddFAABDollarsToTradeCommand"));
            addFaabLabel.GestureRecognizers.Add(addFaabTap);
            var addFaabButton = new Button { Text = "+" };
            addFaabButton.SetBinding(Button.CommandProperty, new Binding("AddFAABDollarsToTradeCommand"));

            var faabNotAddedLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { addFaabLabel, addFaabButton }
            };
            faabNotAddedLayout.SetBinding(IsVisibleProperty, new Binding("FAABDollarsNotAddedToTrade"));

            var removeFaabLabel = new Label { Text = "FAAB dollars in trade", VerticalOptions = LayoutOptions.Center };
            var removeFaabTap = new TapGestureRecognizer();
            removeFaabTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddFAABDollarsToTradeCommand"));
            removeFaabLabel.GestureRecognizers.Add(removeFaabTap);
            var removeFaabButton = new Button { Text = "-" };
            removeFaabButton.SetBinding(Button.CommandProperty, new Binding("AddFAABDollarsToTradeCommand"));

            var balanceLabel = new Label();
            balanceLabel.SetBinding(Label.TextProperty, new Binding("ViewingTeamFAABBalance", stringFormat: "Available: ${0}"));

            TextBox = new BorderlessEntry { Keyboard = Keyboard.Numeric, StyleId = "TextBox" };
            TextBox.SetBinding(Entry.TextProperty, new Binding("FAABDollarsToTrade", BindingMode.TwoWay));

            EntryFrame = new Frame
            {
                Padding = new Thickness(8, 0),
                HasShadow = false,
                Content = TextBox
            };

            var faabAddedLayout = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { removeFaabLabel, removeFaabButton }
                    },
                    balanceLabel,
                    EntryFrame
                }
            };
            faabAddedLayout.SetBinding(IsVisibleProperty, new Binding("FAABDollarsAddedToTrade"));

            var startingLineupList = new SfListView { AutoFitMode = AutoFitMode.Height, ItemTemplate = new DataTemplate(LoadRosterItemTemplate) };
            startingLineupList.SetBinding(SfListView.ItemsSourceProperty, new Binding("StartingLineup"));

            var benchList = new SfListView { AutoFitMode = AutoFitMode.Height, ItemTemplate = new DataTemplate(LoadRosterItemTemplate) };
            benchList.SetBinding(SfListView.ItemsSourceProperty, new Binding("Bench"));

            var nextButton = new Button { Text = "Next" };
            nextButton.SetBinding(Button.CommandProperty, new Binding("NextCommand"));

            Content = new StackLayout
            {
                Padding = new Thickness(10),
                Children =
                {
                    backButton,
                    teamHeaderGrid,
                    faabNotAddedLayout,
                    faabAddedLayout,
                    new Label { Text = "Starting Lineup" },
                    startingLineupList,
                    new Label { Text = "Bench" },
                    benchList,
                    nextButton
                }
            };
        }
    }
}
