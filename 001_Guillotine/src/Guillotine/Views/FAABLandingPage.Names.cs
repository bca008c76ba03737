using System.Linq;
using Xamarin.Forms;

namespace Guillotine.Views
{
    // What the page's template classes read from the page that makes them (the page, and the elements that hold the
    // template), and the page's sections filled from the view builders.
    public partial class FAABLandingPage : ContentPage
    {
        private sealed partial class FreeAgentListTemplate
        {
            internal sealed partial class FreeAgentRowLoader
            {
                /// <summary>
                /// These are set after the template is constructed. The DataTemplate calls
                /// LoadDataTemplate only when it makes content, so both fields must be in place
                /// before the list first builds a row.
                /// </summary>
                internal FAABLandingPage root;
                internal object[] parentValues;
            }
        }

        private sealed partial class FreeAgentSwipeTemplateLoader
        {
            internal FAABLandingPage root;
            internal object[] parentValues;
        }

        // A free agent's row (name, position, team logo), for a list held by the given elements.
        private DataTemplate CreateFreeAgentRowTemplate(params object[] holders)
        {
            var rowLoader = new FreeAgentListTemplate.FreeAgentRowLoader();
            var rowTemplate = new DataTemplate(rowLoader.LoadDataTemplate);
            // Lookup chain for FindColor: the template, then the holders, then the page. Called
            // with the free agent list, it gives [template, list, page].
            rowLoader.parentValues = new object[] { rowTemplate }.Concat(holders).Concat(new object[] { this }).ToArray();
            rowLoader.root = this;
            return rowTemplate;
        }

        // The landing header, the free agent controls and the rows of the bid group, free agent and trade offer lists.
        private void LoadLandingSections()
        {
            FAABLandingContent.Content = CreateFAABLandingContent();
            FreeAgentControls.Content = CreateFreeAgentControls();

            var bidGroupTemplate = CreateBidGroupItemTemplate();
            // Each bid group item is a fresh stack: the bid group view from CreateContent followed
            // by COPY and DELETE buttons. These pass no visibility path and so always show.
            BindableLayout.SetItemTemplate(LandingBidGroupsList, new DataTemplate(() => new StackLayout
            {
                Children = { (View)bidGroupTemplate.CreateContent(), CreateActionButtons(("COPY", "CopyBidGroupCommand", null), ("DELETE", "DeleteBidGroupCommand", null)) }
            }));

            sflvFCFSAvailablePlayers.ItemTemplate = CreateFreeAgentRowTemplate(sflvFCFSAvailablePlayers);
            var addLoader = new FreeAgentSwipeTemplateLoader();
            sflvFCFSAvailablePlayers.LeftSwipeTemplate = new DataTemplate(addLoader.LoadDataTemplate);
            // Same order as FreeAgentRowLoader's chain, with the landing root placed between the
            // list and the page.
            addLoader.parentValues = new object[] { sflvFCFSAvailablePlayers.LeftSwipeTemplate, sflvFCFSAvailablePlayers, FAABLandingRoot, this };
            addLoader.root = this;

            var tradeOfferTemplate = CreateTradeOfferTemplate();
            // One template serves both trade lists; every CreateContent call builds new views, so
            // no row is shared between them.
            var tradeOfferRow = new DataTemplate(() => new StackLayout
            {
                Children = { (View)tradeOfferTemplate.CreateContent(), CreateActionButtons(("DROP LIST", "EditDropListCommand", "ShowAcceptButton"), ("WITHDRAW", "WithdrawTradeCommand", "ShowWithdrawButton")) }
            });
            BindableLayout.SetItemTemplate(TradesOffersReceivedList, tradeOfferRow);
            BindableLayout.SetItemTemplate(TradesOfferedList, tradeOfferRow);
        }

        // A row of buttons running the page's commands on the row's item; a button shows while its item's flag is set.
        private View CreateActionButtons(params (string Text, string CommandPath, string VisiblePath)[] actions)
        {
            var buttons = new StackLayout { Orientation = StackOrientation.Horizontal };
            foreach (var action in actions)
            {
                var button = new Button { Text = action.Text };
                // The command is resolved on the page's BindingContext, while "." hands the row's
                // own item as the parameter.
                button.SetBinding(Button.CommandProperty, new Binding("BindingContext." + action.CommandPath, source: this));
                button.SetBinding(Button.CommandParameterProperty, ".");
                // With a visibility path, the button binds IsVisible to that flag on the item.
                // Without one it keeps the default and stays visible.
                if (action.VisiblePath != null)
                    button.SetBinding(VisualElement.IsVisibleProperty, action.VisiblePath);
                buttons.Children.Add(button);
            }
            return buttons;
        }
    }
}
