/*
 * Builds the draft room page's header in code as one vertical StackLayout whose controls take
 * their text, colours, styles, visibility and commands from data bindings rather than fixed
 * values. Nearly every binding path is a DraftRoomViewModel property name made with nameof, so
 * these bindings resolve only when the page's BindingContext exposes those properties. The league
 * name label uses the literal path "DraftRoomVM.LeagueName" instead. The draftOrderTicker list
 * view is a member of the page, not a local, and only gets its items source bound here.
 */
using Guillotine.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class DraftRoomPage : ContentPage
    {
        /// <summary>
        /// Returns a new header tree on each call, and the page decides where to place it.
        /// </summary>
        private View BuildDraftHeader()
        {
            var closeButton = new Button { Text = "Close" };
            // nameof yields the property name as the binding path, so renaming the view model
            // property updates this string at compile time.
            closeButton.SetBinding(Button.CommandProperty, nameof(DraftRoomViewModel.CloseCommand));

            var closeButtonAlternate = new Button { Text = "Close" };
            closeButtonAlternate.SetBinding(Button.CommandProperty, nameof(DraftRoomViewModel.CloseCommand));

            var messagesButton = new Button { Text = "Messages" };
            messagesButton.SetBinding(Button.CommandProperty, nameof(DraftRoomViewModel.ShowMessagesCommand));

            var chatIconButton = new ImageButton();
            chatIconButton.SetBinding(ImageButton.SourceProperty, nameof(DraftRoomViewModel.ChatIconSource));
            // The chat icon runs the same ShowMessagesCommand as the Messages button, and its
            // image comes from the bound ChatIconSource.
            chatIconButton.SetBinding(ImageButton.CommandProperty, nameof(DraftRoomViewModel.ShowMessagesCommand));

            var leagueNameLabel = new Label();
            // This path is a plain string, so a rename of DraftRoomVM or LeagueName is not caught
            // at compile time. It reads LeagueName through a DraftRoomVM property of the binding
            // context, not directly from it.
            leagueNameLabel.SetBinding(Label.TextProperty, "DraftRoomVM.LeagueName");

            var commishButton = new Button { Text = "Commish" };
            commishButton.SetBinding(Button.CommandProperty, nameof(DraftRoomViewModel.ShowCommishCommand));

            var leagueSettingsButton = new Button { Text = "League Settings" };
            leagueSettingsButton.SetBinding(Button.CommandProperty, nameof(DraftRoomViewModel.ShowLeagueSettingsCommand));

            var picksAwayLabel = new Label();
            picksAwayLabel.SetBinding(Label.TextProperty, nameof(DraftRoomViewModel.PicksAwayMessage));
            // Both the text and the Style are bound, so the view model sets the wording and the
            // look of the announcement.
            picksAwayLabel.SetBinding(Label.StyleProperty, nameof(DraftRoomViewModel.DraftAnnouncementLabelStyle));

            var announcementFrame = new Frame { Content = picksAwayLabel };
            announcementFrame.SetBinding(Frame.StyleProperty, nameof(DraftRoomViewModel.DraftAnnouncementFrameStyle));

            // The picks-away label sits inside two nested frames, and each frame takes its own
            // bound style.
            var announcementContainerFrame = new Frame { Content = announcementFrame };
            announcementContainerFrame.SetBinding(Frame.StyleProperty, nameof(DraftRoomViewModel.DraftAnnouncementContainerFrameStyle));

            var turnOffAutoDraftButton = new Button { Text = "Turn Off Auto Draft" };
            // A false ShowTurnOffAutoDraftButton hides the button, and a hidden child takes no
            // space in the stack.
            turnOffAutoDraftButton.SetBinding(Button.IsVisibleProperty, nameof(DraftRoomViewModel.ShowTurnOffAutoDraftButton));
            turnOffAutoDraftButton.SetBinding(Button.CommandProperty, nameof(DraftRoomViewModel.TurnOffAutoDraftCommand));

            var pickClockLabel = new Label();
            pickClockLabel.SetBinding(Label.TextProperty, nameof(DraftRoomViewModel.PickClock));
            // The clock's text and colour update separately, each following its own view model
            // property.
            pickClockLabel.SetBinding(Label.TextColorProperty, nameof(DraftRoomViewModel.DraftClockColor));

            var settingsButton = new Button { Text = "Settings" };
            settingsButton.SetBinding(Button.CommandProperty, nameof(DraftRoomViewModel.ShowSettingsCommand));

            var leagueTeamsInfoButton = new Button { Text = "Teams" };
            leagueTeamsInfoButton.SetBinding(Button.IsVisibleProperty, nameof(DraftRoomViewModel.ShowLeagueTeamsInfoModalButton));
            leagueTeamsInfoButton.SetBinding(Button.CommandProperty, nameof(DraftRoomViewModel.ShowLeagueTeamsInfoModalCommand));

            // Binding the ItemsSource lets the existing ticker follow the view model's
            // DraftOrderTicker collection.
            draftOrderTicker.SetBinding(SfListView.ItemsSourceProperty, nameof(DraftRoomViewModel.DraftOrderTicker));

            var startYourDraftLabel = new Label();
            startYourDraftLabel.SetBinding(Label.TextProperty, nameof(DraftRoomViewModel.StartYourDraftMessage));
            startYourDraftLabel.SetBinding(Label.TextColorProperty, nameof(DraftRoomViewModel.StartYourDraftMessageColor));

            var commishStartDraftButton = new Button { Text = "Start Draft" };
            commishStartDraftButton.SetBinding(Button.CommandProperty, nameof(DraftRoomViewModel.CommishStartDraftCommand));
            commishStartDraftButton.SetBinding(Button.IsVisibleProperty, nameof(DraftRoomViewModel.ShowCommishStartDraftButton));

            var privateLeagueSettingsSection = new StackLayout
            {
                Children = { startYourDraftLabel, commishStartDraftButton }
            };
            // Hiding this section hides both children. The start button also has its own
            // visibility binding, so it shows only when ShowPrivateLeagueSettingsSection and
            // ShowCommishStartDraftButton are both true.
            privateLeagueSettingsSection.SetBinding(StackLayout.IsVisibleProperty, nameof(DraftRoomViewModel.ShowPrivateLeagueSettingsSection));

            var playersMenuButton = new Button { Text = "Players" };
            playersMenuButton.SetBinding(Button.CommandProperty, nameof(DraftRoomViewModel.ShowPlayersCommand));
            // Each menu button's Style is bound, so the view model chooses how each of the three
            // menu buttons looks.
            playersMenuButton.SetBinding(Button.StyleProperty, nameof(DraftRoomViewModel.PlayersMenuButtonStyle));

            var queueMenuButton = new Button { Text = "My Queue" };
            queueMenuButton.SetBinding(Button.CommandProperty, nameof(DraftRoomViewModel.ShowQueueCommand));
            queueMenuButton.SetBinding(Button.StyleProperty, nameof(DraftRoomViewModel.QueueMenuButtonStyle));

            var queuedPlayersCountLabel = new Label();
            queuedPlayersCountLabel.SetBinding(Label.TextProperty, nameof(DraftRoomViewModel.NumberOfQueuedPlayers));
            queuedPlayersCountLabel.SetBinding(Label.IsVisibleProperty, nameof(DraftRoomViewModel.ShowNumberOfQueuedPlayersBubble));

            var queuedPlayersBubble = new Frame { Content = queuedPlayersCountLabel };
            // The count label and its bubble frame follow the same flag, so the number and its
            // bubble appear and disappear together.
            queuedPlayersBubble.SetBinding(Frame.IsVisibleProperty, nameof(DraftRoomViewModel.ShowNumberOfQueuedPlayersBubble));

            var draftBoardMenuButton = new Button { Text = "Draft Board" };
            draftBoardMenuButton.SetBinding(Button.CommandProperty, nameof(DraftRoomViewModel.ShowDraftBoardCommand));
            draftBoardMenuButton.SetBinding(Button.StyleProperty, nameof(DraftRoomViewModel.DraftBoardMenuButtonStyle));

            // Children are listed in on-screen order, from top to bottom, so reordering this list
            // moves the controls.
            return new StackLayout
            {
                Children =
                {
                    closeButton,
                    closeButtonAlternate,
                    messagesButton,
                    chatIconButton,
                    leagueNameLabel,
                    commishButton,
                    leagueSettingsButton,
                    announcementContainerFrame,
                    turnOffAutoDraftButton,
                    pickClockLabel,
                    settingsButton,
                    leagueTeamsInfoButton,
                    privateLeagueSettingsSection,
                    playersMenuButton,
                    queueMenuButton,
                    queuedPlayersBubble,
                    draftBoardMenuButton
                }
            };
        }
    }
}
