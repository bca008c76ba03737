/*
 * Builds the popup page's traded-player cells as labels that show the player's full name and, when
 * tapped, run the page's player-card command with that player's ID.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\LeagueTransactionsPopup.xaml")]
    public partial class LeagueTransactionsPopup : PopupPage
    {
        public LeagueTransactionsPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each cell the template creates gets its own label and tap recognizer, with the row item
        /// as its binding context.
        /// </summary>
        private DataTemplate CreateTradedPlayerTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Style = FindStyle("TableData"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.Start
                };
                label.SetBinding(Label.TextProperty, "TradedPlayerFullName");

                var tap = new TapGestureRecognizer();
                // Binding with source: this reaches the page's BindingContext rather than the row
                // item, while the parameter below still reads the row's PlayerID.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "PlayerID");
                label.GestureRecognizers.Add(tap);

                return label;
            });
        }

        /// <summary>
        /// Page resources win over application resources; a missing key or non-Style value returns
        /// null, leaving the label unstyled.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
