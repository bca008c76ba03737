/*
 * Builds the public league landing page entirely in code rather than from XAML markup. The
 * constructor loads the XAML, makes a new PublicLeagueLandingViewModel the binding context, and
 * then replaces the page content with a scrollable vertical stack. The controls inherit that
 * context when attached. Buttons and the header tap bind straight to command properties on the
 * view model. Labels bind through the nested path PublicLeagueLandingVMInstance, so their text
 * comes from members of whatever object that view model property returns.
 */
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PublicLeagueLandingPage : ContentPage
    {
        public PublicLeagueLandingPage()
        {
            InitializeComponent();
            BindingContext = new PublicLeagueLandingViewModel();
            // Setting Content here replaces whatever content InitializeComponent loaded from the
            // XAML. It must follow the BindingContext assignment only by convention, because the
            // attached children inherit the page's context either way.
            Content = CreateContent();
        }

        private View CreateContent()
        {
            var headerCloseButton = new Button { Text = "Close", HorizontalOptions = LayoutOptions.End };
            // nameof keeps this command path checked at compile time, unlike the string paths used
            // for the labels below.
            headerCloseButton.SetBinding(Button.CommandProperty, nameof(PublicLeagueLandingViewModel.CloseCommand));

            var headerTitleTap = new TapGestureRecognizer();
            // Binding the header row's tap to the same CloseCommand means tapping anywhere in the
            // row closes the page, not only the button.
            headerTitleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PublicLeagueLandingViewModel.CloseCommand));
            var headerLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            headerLayout.GestureRecognizers.Add(headerTitleTap);
            headerLayout.Children.Add(headerCloseButton);

            var draftStartLabel = new Label();
            // A misspelled segment in this string path does not throw. Xamarin.Forms only leaves
            // the label empty, so these paths must match the nested object's property names
            // exactly.
            draftStartLabel.SetBinding(Label.TextProperty, "PublicLeagueLandingVMInstance.DraftStartDateTime");

            var leagueFormatStringLabel = new Label();
            leagueFormatStringLabel.SetBinding(Label.TextProperty, "PublicLeagueLandingVMInstance.LeagueFormatString");

            var prizePoolLabel = new Label();
            prizePoolLabel.SetBinding(Label.TextProperty, "PublicLeagueLandingVMInstance.TotalPrizePool");

            var draftSpeedLabel = new Label();
            draftSpeedLabel.SetBinding(Label.TextProperty, "PublicLeagueLandingVMInstance.DraftSpeed");

            var entryFeeLabel = new Label();
            entryFeeLabel.SetBinding(Label.TextProperty, "PublicLeagueLandingVMInstance.EntryFee");

            var joinLeagueButton = new Button { Text = "Join League" };
            joinLeagueButton.SetBinding(Button.CommandProperty, nameof(PublicLeagueLandingViewModel.JoinLeagueCommand));

            var overviewLabel = new Label();
            overviewLabel.SetBinding(Label.TextProperty, "PublicLeagueLandingVMInstance.OverviewText");

            var leagueFormatLabel = new Label();
            leagueFormatLabel.SetBinding(Label.TextProperty, "PublicLeagueLandingVMInstance.LeagueFormat");

            var leagueTypeCategoryLabel = new Label();
            leagueTypeCategoryLabel.SetBinding(Label.TextProperty, "PublicLeagueLandingVMInstance.LeagueTypeCategory");

            var seasonEndWeekLabel = new Label();
            seasonEndWeekLabel.SetBinding(Label.TextProperty, "PublicLeagueLandingVMInstance.SeasonEndWeek");

            // This second group binds the same paths as the summary labels above, so draft speed,
            // draft start, entry fee and prize pool each appear twice on the page.
            var detailsDraftSpeedLabel = new Label();
            detailsDraftSpeedLabel.SetBinding(Label.TextProperty, "PublicLeagueLandingVMInstance.DraftSpeed");

            var detailsDraftStartLabel = new Label();
            detailsDraftStartLabel.SetBinding(Label.TextProperty, "PublicLeagueLandingVMInstance.DraftStartDateTime");

            var detailsEntryFeeLabel = new Label();
            detailsEntryFeeLabel.SetBinding(Label.TextProperty, "PublicLeagueLandingVMInstance.EntryFee");

            var detailsPrizePoolLabel = new Label();
            detailsPrizePoolLabel.SetBinding(Label.TextProperty, "PublicLeagueLandingVMInstance.TotalPrizePool");

            var rulesButton = new Button { Text = "Rules" };
            rulesButton.SetBinding(Button.CommandProperty, nameof(PublicLeagueLandingViewModel.OpenRulesCommand));

            // Children are stacked top to bottom in the order they are added below, so reordering
            // these calls reorders the page.
            var mainLayout = new StackLayout();
            mainLayout.Children.Add(headerLayout);
            mainLayout.Children.Add(draftStartLabel);
            mainLayout.Children.Add(leagueFormatStringLabel);
            mainLayout.Children.Add(prizePoolLabel);
            mainLayout.Children.Add(draftSpeedLabel);
            mainLayout.Children.Add(entryFeeLabel);
            mainLayout.Children.Add(joinLeagueButton);
            mainLayout.Children.Add(overviewLabel);
            mainLayout.Children.Add(leagueFormatLabel);
            mainLayout.Children.Add(leagueTypeCategoryLabel);
            mainLayout.Children.Add(seasonEndWeekLabel);
            mainLayout.Children.Add(detailsDraftSpeedLabel);
            mainLayout.Children.Add(detailsDraftStartLabel);
            mainLayout.Children.Add(detailsEntryFeeLabel);
            mainLayout.Children.Add(detailsPrizePoolLabel);
            mainLayout.Children.Add(rulesButton);

            // The ScrollView lets the sixteen stacked views scroll when they are taller than the
            // screen.
            return new ScrollView { Content = mainLayout };
        }
    }
}
