using Xamarin.Forms;

namespace Guillotine.Views
{
    // The row template of the two roster lists (starters, bench) of the page's C# InitializeComponent
    // (Guillotine/Guillotine/Views/TradeCreatePage.xaml.cs), which lists them without one: the player, an "IN TRADE"
    // mark, and a button that adds him to the offer or takes him out (AddPlayerToTradeOfferCommand).
    public partial class TradeCreatePage
    {
        private object LoadRosterItemTemplate()
        {
            var nameLabel = new Label { VerticalOptions = LayoutOptions.Center };
            nameLabel.SetBinding(Label.TextProperty, "FullName");

            var teamLabel = new Label { FontSize = 12, VerticalOptions = LayoutOptions.Center };
            teamLabel.SetBinding(Label.TextProperty, "NFLTeamAndPositionLabel");

            var inTradeLabel = new Label { Text = "IN TRADE", VerticalOptions = LayoutOptions.Center };
            inTradeLabel.SetBinding(VisualElement.IsVisibleProperty, "AddedToTrade");

            var tradeButton = new Button { Text = "TRADE", HorizontalOptions = LayoutOptions.EndAndExpand };
            tradeButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.AddPlayerToTradeOfferCommand", source: this));
            tradeButton.SetBinding(Button.CommandParameterProperty, ".");

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5, 3),
                Children = { nameLabel, teamLabel, inTradeLabel, tradeButton }
            };
        }
    }
}
