/*
 * Builds a trade-submission screen in code, binding its controls to view-model paths on the page's
 * BindingContext.
 */
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TradeSubmitPage : ContentPage
    {
        #region "Constructors"
        public TradeSubmitPage()
        {
            InitializeComponent();
        }
        #endregion

        #region "Layout"
        /// <summary>
        /// Binding paths are plain strings, so renaming a view-model member silently breaks them at
        /// runtime.
        /// </summary>
        private void InitializeComponent()
        {
            var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            var backButton = new Button { Text = "Back" };
            backButton.SetBinding(Button.CommandProperty, "BackCommand");

            var otherTeamNameLabel = new Label();
            otherTeamNameLabel.SetBinding(Label.TextProperty, "CreateTradeOfferPageVM.OtherTeamName");

            var playersReceivedList = new SfListView();
            playersReceivedList.SetBinding(SfListView.ItemsSourceProperty, "PlayersReceivedByOfferingTeam");

            var otherTeamDollarsLabel = new Label();
            otherTeamDollarsLabel.SetBinding(Label.TextProperty, "CurrentTradeOffer.FAABDollarsTradedAwayByOtherTeam");

            var playersTradedAwayList = new SfListView();
            playersTradedAwayList.SetBinding(SfListView.ItemsSourceProperty, "PlayersTradedAwayByOfferingTeam");

            var dropListLabel = new Label();
            dropListLabel.SetBinding(Label.TextProperty, "CurrentTradeOffer.DropListLabel");
            var dropListTap = new TapGestureRecognizer();
            dropListTap.SetBinding(TapGestureRecognizer.CommandProperty, "EditDropListCommand");
            dropListLabel.GestureRecognizers.Add(dropListTap);

            var editDropListButton = new Button { Text = "Edit" };
            editDropListButton.SetBinding(Button.CommandProperty, "EditDropListCommand");

            var dropListLayout = new StackLayout
            {
                Children = { dropListLabel, editDropListButton }
            };
            dropListLayout.SetBinding(IsVisibleProperty, "CurrentTradeOffer.ShowDropList");

            var offeringTeamDollarsLabel = new Label();
            offeringTeamDollarsLabel.SetBinding(Label.TextProperty, "CurrentTradeOffer.FAABDollarsTradedAwayByOfferingTeam");

            var submitButton = new Button { Text = "Submit" };
            submitButton.SetBinding(Button.CommandProperty, "SubmitCommand");

            var cancelButton = new Button { Text = "Cancel" };
            cancelButton.SetBinding(Button.CommandProperty, "CancelTradeCommand");

            Content = new StackLayout
            {
                Children =
                {
                    backButton,
                    otherTeamNameLabel,
                    playersReceivedList,
                    otherTeamDollarsLabel,
                    playersTradedAwayList,
                    dropListLayout,
                    offeringTeamDollarsLabel,
                    submitButton,
                    cancelButton
                }
            };
        }
        #endregion

    }
}
