/*
 * Builds the bid group map's row template, in which every row holds all nine sections and each
 * section is shown only while its flag on the BidGroupMapItem is true. Labels, flags and the bid
 * bind relative to the item. Commands and the drop-required message bind to the page's
 * BindingContext through source: this, so every row reaches the same view model.
 */
using Xamarin.Forms;

namespace Guillotine.Views
{
    // The row template of the bid group map (bidGroupMap), which the page's code-built layout (FAABCreateBidGroupLandingPage.Layout.xaml.cs)
    // lists without one: each BidGroupMapItem shows the part its ItemType asks for (header, player with its bid, or "add" link).
    public partial class FAABCreateBidGroupLandingPage
    {
        private object LoadBidGroupMapItemTemplate()
        {
            var row = new StackLayout();

            // The "?" and ADD buttons pass no parameter. The Remove buttons pass the item itself,
            // so the delete command receives the row it was tapped in.
            row.Children.Add(Section("IsPrimaryPlayerHeaderItem", new Label { Text = "PRIMARY PLAYER" }, CommandButton("?", "PrimaryPlayerInfoCommand")));
            row.Children.Add(Section("IsPrimaryPlayerItem", NameLabel("RequestedPlayer.FullName"), BidEntry(), CommandButton("Remove", "DeletePrimaryPlayerCommand", true)));
            row.Children.Add(Section("IsAddPrimaryPlayerItem", CommandButton("ADD PRIMARY PLAYER", "AddPrimaryPlayerCommand")));

            row.Children.Add(Section("IsContingencyPlayersHeaderItem", new Label { Text = "CONTINGENCY PLAYERS" }, CommandButton("?", "ContingencyPlayersInfoCommand")));
            row.Children.Add(Section("IsContingencyPlayerItem", NameLabel("RequestedPlayer.FullName"), BidEntry(), CommandButton("Remove", "DeleteContingencyPlayerCommand", true)));
            row.Children.Add(Section("IsAddContingencyPlayersItem", CommandButton("ADD CONTINGENCY PLAYER", "AddContingencyPlayersCommand")));

            var dropRequiredLabel = new Label();
            // This label reads the page's view model rather than the item, so its text and
            // visibility are the same in any row that shows the drop header.
            dropRequiredLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.DropRequiredMessage", source: this));
            dropRequiredLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.ShowDropRequiredMessage", source: this));
            row.Children.Add(Section("IsDropPlayersHeaderItem", new Label { Text = "DROP PLAYERS" }, CommandButton("?", "DropPlayersInfoCommand"), dropRequiredLabel));
            row.Children.Add(Section("IsDropPlayerItem", NameLabel("DropPlayer.FullName"), CommandButton("Remove", "DeleteDropPlayerCommand", true)));
            row.Children.Add(Section("IsAddDropPlayersItem", CommandButton("ADD DROP PLAYER", "AddDropPlayersCommand")));

            return row;
        }

        /// <summary>
        /// The strip's IsVisible binds to isVisiblePath on the row item, and the given views are
        /// added in the order they are passed.
        /// </summary>
        static StackLayout Section(string isVisiblePath, params View[] views)
        {
            var section = new StackLayout { Orientation = StackOrientation.Horizontal };
            section.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
            foreach (var view in views)
                section.Children.Add(view);
            return section;
        }

        static Label NameLabel(string path)
        {
            var label = new Label { VerticalOptions = LayoutOptions.Center };
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        // The bid for a requested player, in whole FAAB dollars.
        static Entry BidEntry()
        {
            // Numeric only changes the on-screen keyboard. The TwoWay binding writes whatever text
            // is typed back to RequestedPlayer.BidAmount, through the binding's own conversion.
            var entry = new Entry { Placeholder = "Bid", Keyboard = Keyboard.Numeric, WidthRequest = 60 };
            entry.SetBinding(Entry.TextProperty, "RequestedPlayer.BidAmount", BindingMode.TwoWay);
            return entry;
        }

        /// <summary>
        /// The command name becomes a path on the page's BindingContext; for example,
        /// "DeletePrimaryPlayerCommand" binds to BindingContext.DeletePrimaryPlayerCommand. With
        /// passItem true, the row item also becomes the CommandParameter.
        /// </summary>
        Button CommandButton(string text, string commandName, bool passItem = false)
        {
            var button = new Button { Text = text };
            button.SetBinding(Button.CommandProperty, new Binding("BindingContext." + commandName, source: this));
            if (passItem)
                button.SetBinding(Button.CommandParameterProperty, ".");
            return button;
        }
    }
}
