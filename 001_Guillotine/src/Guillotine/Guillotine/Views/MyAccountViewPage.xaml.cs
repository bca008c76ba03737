/*
 * Wires the account page to a freshly created MyAccountViewViewModel entirely in code. Labels get
 * their text from the view model, and tappable layouts run its commands. The page's Appearing
 * event and the Shell back button are also routed to view model commands through behaviors.
 * BindTap attaches one tap recognizer per layout, with its command bound by path.
 */
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class MyAccountViewPage : ContentPage
    {
        public MyAccountViewPage()
        {
            InitializeComponent();
            // The label and tap-gesture bindings below resolve their paths against this view
            // model, which they inherit from the page.
            BindingContext = new MyAccountViewViewModel();

            // PageAppearingCommand runs each time the page appears, not just once when it is
            // constructed.
            var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(MyAccountViewViewModel.PageAppearingCommand));
            Behaviors.Add(appearingBehavior);

            var backButtonBehavior = new BackButtonBehavior();
            backButtonBehavior.SetBinding(BackButtonBehavior.CommandProperty, nameof(MyAccountViewViewModel.BackCommand));
            Shell.SetBackButtonBehavior(this, backButtonBehavior);

            // Dotted paths read through the view model's MyAccountVM property. AccountBalance, by
            // contrast, binds directly to the view model.
            FirstName.SetBinding(Label.TextProperty, "MyAccountVM.FirstName");

            LastName.SetBinding(Label.TextProperty, "MyAccountVM.LastName");

            AccountBalance.SetBinding(Label.TextProperty, nameof(MyAccountViewViewModel.AccountBalance));

            ActiveLeaguesCount.SetBinding(Label.TextProperty, "MyAccountVM.ActiveLeagues");

            MySurvivalCount.SetBinding(Label.TextProperty, "MyAccountVM.Survivals");

            MyEliminationsCount.SetBinding(Label.TextProperty, "MyAccountVM.Eliminations");

            BindTap(EditProfile1Layout, nameof(MyAccountViewViewModel.EditCommand));
            BindTap(LogoutProfileLayout, nameof(MyAccountViewViewModel.LogoutCommand));

            BindTap(AddFundsLayout, nameof(MyAccountViewViewModel.AddFundsCommand));
            BindTap(CloseYourAccountLayout, nameof(MyAccountViewViewModel.CloseYourAccountCommand));

            // Each pair of layouts is bound to the same command, so tapping either one runs it.
            BindTap(SupportLayout, nameof(MyAccountViewViewModel.ShowSupportPageCommand));
            BindTap(Support1Layout, nameof(MyAccountViewViewModel.ShowSupportPageCommand));

            BindTap(ResonsibleGambleLayout, nameof(MyAccountViewViewModel.ShowResponsiblePlayPageCommand));
            BindTap(ResponsibleGambling1Layout, nameof(MyAccountViewViewModel.ShowResponsiblePlayPageCommand));

            BindTap(AboutLayout, nameof(MyAccountViewViewModel.ShowAboutPageCommand));
            BindTap(About1Layout, nameof(MyAccountViewViewModel.ShowAboutPageCommand));

            BindTap(TermsLayout, nameof(MyAccountViewViewModel.ShowTermsPageCommand));
            BindTap(Terms1Layout, nameof(MyAccountViewViewModel.ShowTermsPageCommand));

            BindTap(PrivacyLayout, nameof(MyAccountViewViewModel.ShowPrivacyPageCommand));
            BindTap(Privacy1Layout, nameof(MyAccountViewViewModel.ShowPrivacyPageCommand));
        }

        /// <summary>
        /// The command is bound by a string path, so a wrong name would only show up at runtime.
        /// Callers pass nameof, which is checked at compile time.
        /// </summary>
        private static void BindTap(View layout, string commandPath)
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            layout.GestureRecognizers.Add(tapGesture);
        }
    }
}
