using Xamarin.Forms;

namespace Guillotine.Views
{
    // What the page's code-built layout (FCFSDropPlayerPage.BuildContent.xaml.cs) leaves out: the row template of its roster list,
    // whose DROP button runs the view model's DropPlayerCommand, and the button that adds the free agent without a drop
    // (AddFreeAgentWithoutDroppingPlayerCommand) when no player needs to be dropped.
    public partial class FCFSDropPlayerPage
    {
        /// <summary>
        /// Builds one roster row; the row's BindingContext is the rostered player.
        /// </summary>
        private object LoadRosterItemTemplate()
        {
            var nameLabel = new Label { VerticalOptions = LayoutOptions.Center };
            nameLabel.SetBinding(Label.TextProperty, "FullName");

            var teamLabel = new Label { FontSize = 12, VerticalOptions = LayoutOptions.Center };
            teamLabel.SetBinding(Label.TextProperty, "NFLTeamAndPositionLabel");

            var dropButton = new Button { Text = "DROP", HorizontalOptions = LayoutOptions.EndAndExpand };
            // The source is the page itself, so the command comes from the page's view model
            // rather than the row item. "." hands that row's player to DropPlayerCommand.
            dropButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DropPlayerCommand", source: this));
            dropButton.SetBinding(Button.CommandParameterProperty, ".");

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5, 3),
                Children = { nameLabel, teamLabel, dropButton }
            };
        }

        /// <summary>
        /// Visible under the same flag that hides the roster list, so the user either adds directly
        /// or picks a player to drop.
        /// </summary>
        private Button CreateAddWithoutDropButton()
        {
            var addButton = new Button { Text = "ADD PLAYER" };
            addButton.SetBinding(Button.CommandProperty, nameof(ViewModels.FCFSDropPlayerViewModel.AddFreeAgentWithoutDroppingPlayerCommand));
            addButton.SetBinding(VisualElement.IsVisibleProperty, DropPlayerNotRequiredPath);
            return addButton;
        }
    }
}
