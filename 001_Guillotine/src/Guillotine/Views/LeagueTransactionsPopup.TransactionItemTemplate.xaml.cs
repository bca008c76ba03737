/*
 * Builds, in code rather than XAML, the per-item template for the popup's transaction list, with
 * one visual section each for free-agent pickups, trades, drops and chops. Each section's
 * visibility is bound to its own flag on the item, and every binding path is resolved against the
 * item the template is applied to. The template lambda assembles the sections, and the static
 * helpers produce the date labels, plain bound labels and tappable labels that every section
 * reuses.
 */
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Guillotine.Shared.Models;
using Xamarin.CommunityToolkit.UI.Views;


using Guillotine.Shared;

namespace Guillotine.Views
{
    public partial class LeagueTransactionsPopup : PopupPage
    {
        private DataTemplate CreateTransactionItemTemplate()
        {
            // The factory lambda runs once per realised item, so each item gets its own fresh set
            // of layouts and labels; nothing is shared between items.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout();

                var freeAgentPickupLayout = new StackLayout();
                freeAgentPickupLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(TransactionsReportItemForMobile.ShowFreeAgentPickupInfo));
                AddDateLabels(freeAgentPickupLayout);
                freeAgentPickupLayout.Children.Add(CreateLinkedLabel(nameof(TransactionsReportItemForMobile.InitiatorTeamName), nameof(TransactionsReportItemForMobile.InitiatorTeamID)));
                freeAgentPickupLayout.Children.Add(CreateBoundLabel(nameof(TransactionsReportItemForMobile.TransactionTypeLabel)));
                freeAgentPickupLayout.Children.Add(CreateLinkedLabel(nameof(TransactionsReportItemForMobile.FAABPlayerWonFullName), nameof(TransactionsReportItemForMobile.FAABPlayerWonPlayerID)));

                // The drop details belong to a free-agent pickup, so they appear below the
                // picked-up player rather than in a separate section.
                var freeAgentDropLayout = new StackLayout();
                freeAgentDropLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(TransactionsReportItemForMobile.DropPlayerInTransaction));
                freeAgentDropLayout.Children.Add(CreateLinkedLabel(nameof(TransactionsReportItemForMobile.FAABPlayerDroppedFullName), nameof(TransactionsReportItemForMobile.FAABPlayerDroppedPlayerID)));
                // Nesting the drop layout inside the pickup layout means it shows only when
                // ShowFreeAgentPickupInfo and DropPlayerInTransaction are both true.
                freeAgentPickupLayout.Children.Add(freeAgentDropLayout);
                layout.Children.Add(freeAgentPickupLayout);

                var tradeLayout = new StackLayout();
                tradeLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(TransactionsReportItemForMobile.ShowTradeInfo));
                AddDateLabels(tradeLayout);
                tradeLayout.Children.Add(CreateLinkedLabel(nameof(TransactionsReportItemForMobile.InitiatorTeamName), nameof(TransactionsReportItemForMobile.InitiatorTeamID)));

                // Lists the players the initiating team receives through BindableLayout; each
                // entry is drawn by the traded-player template, and this list is given its own
                // template instance.
                var initiatingTeamPlayers = new StackLayout();
                initiatingTeamPlayers.SetBinding(BindableLayout.ItemsSourceProperty, nameof(TransactionsReportItemForMobile.TradePlayersInitiatingTeamReceives));
                BindableLayout.SetItemTemplate(initiatingTeamPlayers, CreateTradedPlayerTemplate());
                tradeLayout.Children.Add(initiatingTeamPlayers);

                var initiatingTeamFaabLabel = CreateBoundLabel(nameof(TransactionsReportItemForMobile.TradeFAABMoneyInitiatingTeamReceivesLabel));
                // The FAAB label has its own visibility binding, so it stays hidden whenever
                // TradeInitiatingTeamReceivesFAAB is false, whatever its text is.
                initiatingTeamFaabLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(TransactionsReportItemForMobile.TradeInitiatingTeamReceivesFAAB));
                tradeLayout.Children.Add(initiatingTeamFaabLabel);

                tradeLayout.Children.Add(CreateLinkedLabel(nameof(TransactionsReportItemForMobile.OtherTeamName), nameof(TransactionsReportItemForMobile.OtherTeamID)));

                var otherTeamPlayers = new StackLayout();
                otherTeamPlayers.SetBinding(BindableLayout.ItemsSourceProperty, nameof(TransactionsReportItemForMobile.TradePlayersOtherTeamReceives));
                BindableLayout.SetItemTemplate(otherTeamPlayers, CreateTradedPlayerTemplate());
                tradeLayout.Children.Add(otherTeamPlayers);

                var otherTeamFaabLabel = CreateBoundLabel(nameof(TransactionsReportItemForMobile.TradeFAABMoneyOtherTeamReceivesLabel));
                otherTeamFaabLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(TransactionsReportItemForMobile.TradeOtherTeamReceivesFAAB));
                tradeLayout.Children.Add(otherTeamFaabLabel);
                layout.Children.Add(tradeLayout);

                var dropLayout = new StackLayout();
                dropLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(TransactionsReportItemForMobile.ShowDropInfo));
                AddDateLabels(dropLayout);
                // In the drop and chop sections the team name is a plain label with no tap
                // recognizer, unlike in the pickup and trade sections.
                dropLayout.Children.Add(CreateBoundLabel(nameof(TransactionsReportItemForMobile.InitiatorTeamName)));
                dropLayout.Children.Add(CreateLinkedLabel(nameof(TransactionsReportItemForMobile.DroppedPlayerFullName), nameof(TransactionsReportItemForMobile.DroppedPlayerID)));
                layout.Children.Add(dropLayout);

                var chopLayout = new StackLayout();
                chopLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(TransactionsReportItemForMobile.ShowChopInfo));
                AddDateLabels(chopLayout);
                chopLayout.Children.Add(CreateBoundLabel(nameof(TransactionsReportItemForMobile.InitiatorTeamName)));
                chopLayout.Children.Add(CreateLinkedLabel(nameof(TransactionsReportItemForMobile.ChoppedPlayerFullName), nameof(TransactionsReportItemForMobile.ChoppedPlayerID)));
                layout.Children.Add(chopLayout);

                return layout;
            });
        }

        /// <summary>
        /// Adds two labels bound to the same TransactionDate: "{0:d}" gives the short date and
        /// "{0:t}" the short time, both in the current culture's format.
        /// </summary>
        private static void AddDateLabels(StackLayout layout)
        {
            layout.Children.Add(CreateBoundLabel(nameof(TransactionsReportItemForMobile.TransactionDate), "{0:d}"));
            layout.Children.Add(CreateBoundLabel(nameof(TransactionsReportItemForMobile.TransactionDate), "{0:t}"));
        }

        /// <summary>
        /// When stringFormat is null, the bound value is shown through its ordinary text conversion
        /// with no format applied.
        /// </summary>
        private static Label CreateBoundLabel(string path, string stringFormat = null)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, path, stringFormat: stringFormat);
            return label;
        }

        /// <summary>
        /// The label shows the text property, while its tap recognizer's CommandParameter is bound
        /// to the ID property, so a command attached to the recognizer receives that item's ID
        /// rather than the display text.
        /// </summary>
        private static Label CreateLinkedLabel(string textPath, string idPath)
        {
            var label = CreateBoundLabel(textPath);
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, idPath);
            label.GestureRecognizers.Add(tap);
            return label;
        }
    }
}
