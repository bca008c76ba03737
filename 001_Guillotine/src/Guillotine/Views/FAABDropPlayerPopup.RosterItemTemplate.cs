using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Guillotine.Views
{
    // What the popup's C# InitializeComponent (Guillotine/Views/FAABDropPlayerPopup.xaml.cs) uses:
    // its two named elements and the row template of its roster list.
    public partial class FAABDropPlayerPopup
    {
        /// <summary>
        /// Both fields are assigned by InitializeComponent; they are null until it runs.
        /// </summary>
        private PopupPage GuillotineFAABDropPlayerPopupPage;
        private Label lblBidGroupSerialized;

        // One rostered player: name, team and position, "DROP" marker, and a button that adds/removes the player to/from the drop list.
        private object LoadRosterItemTemplate()
        {
            var nameLabel = new Label { FontSize = 14, VerticalOptions = LayoutOptions.Center };
            nameLabel.SetBinding(Label.TextProperty, "FullName");

            var teamLabel = new Label { FontSize = 12, VerticalOptions = LayoutOptions.Center };
            teamLabel.SetBinding(Label.TextProperty, "NFLTeamAndPositionLabel");

            var droppedLabel = new Label { Text = "DROP", TextColor = Color.Red, VerticalOptions = LayoutOptions.Center };
            // "DROP" is shown while the row's BidGroupDropPlayer is true, marking players already
            // in the drop list.
            droppedLabel.SetBinding(VisualElement.IsVisibleProperty, "BidGroupDropPlayer");

            var dropButton = new Button { Text = "Drop", HorizontalOptions = LayoutOptions.EndAndExpand };
            // The row's BindingContext is the player, so the command is taken from the popup's
            // view model; "." passes the player the button acts on.
            dropButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.AddPlayerCommand", source: this));
            dropButton.SetBinding(Button.CommandParameterProperty, ".");

            return new ViewCell
            {
                View = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(5, 3, 5, 3),
                    Children = { nameLabel, teamLabel, droppedLabel, dropButton }
                }
            };
        }
    }
}
