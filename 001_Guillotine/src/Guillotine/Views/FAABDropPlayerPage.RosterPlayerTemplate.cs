using Xamarin.Forms;

namespace Guillotine.Views
{
    // The roster row template that the page's C# InitializeComponent (Guillotine/Guillotine/Views/FAABDropPlayerPageOBSOLETE.xaml.cs) uses.
    public partial class FAABDropPlayerPage
    {
        // One rostered player: name, team and position, and a button that puts the player on the bid group's drop list.
        private object LoadRosterPlayerTemplate()
        {
            var nameLabel = new Label { FontSize = 14, VerticalOptions = LayoutOptions.Center };
            nameLabel.SetBinding(Label.TextProperty, "FirstInitialAndLastName");
            var nameTap = new TapGestureRecognizer();
            nameTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));
            nameTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            nameLabel.GestureRecognizers.Add(nameTap);

            var teamLabel = new Label { FontSize = 12, VerticalOptions = LayoutOptions.Center };
            teamLabel.SetBinding(Label.TextProperty, "NFLTeamAndPositionLabel");

            var dropButton = new Button { Text = "Drop", HorizontalOptions = LayoutOptions.EndAndExpand };
            dropButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DropPlayerCommand", source: this));
            dropButton.SetBinding(Button.CommandParameterProperty, ".");

            return new ViewCell
            {
                View = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(5, 3, 5, 3),
                    Children = { nameLabel, teamLabel, dropButton }
                }
            };
        }
    }
}
