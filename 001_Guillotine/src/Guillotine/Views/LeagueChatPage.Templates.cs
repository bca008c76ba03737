using Xamarin.Forms;

namespace Guillotine.Views
{
    // The direct-message row that InitializeComponent (Guillotine/Guillotine/Views/LeagueChatPage.xaml.cs) hands to the
    // direct messages list: one conversation (GuillotineDirectMessage) with the other team's
    // name, its most recent message and the new-message marker. Tapping it runs ShowDirectMessageThreadCommand (the list's
    // ItemTapped behaviour).
    public partial class LeagueChatPage : ContentPage
    {
        private object LoadDirectMessageTemplate()
        {
            var newMessage = new Label { Text = "NEW", FontSize = 11, TextColor = Color.Red };
            newMessage.SetBinding(VisualElement.IsVisibleProperty, "ShowNewMessageIndicator");

            var teamName = new Label { FontSize = 15 };
            teamName.SetBinding(Label.TextProperty, "OtherTeamName");

            var lastMessage = new Label { FontSize = 15, LineBreakMode = LineBreakMode.TailTruncation };
            lastMessage.SetBinding(Label.TextProperty, "MostRecentMessageBody");

            return new StackLayout
            {
                Spacing = 3,
                Margin = new Thickness(10, 0, 10, 0),
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { teamName, newMessage } },
                    lastMessage
                }
            };
        }
    }
}
