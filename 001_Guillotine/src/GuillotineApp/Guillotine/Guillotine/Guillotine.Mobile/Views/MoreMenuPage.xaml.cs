using Guillotine.ViewModels;
using Xamarin.Forms;


namespace Guillotine.Views
{
    public partial class MoreMenuPage : ContentPage
    {
        public MoreMenuPage()
        {
            InitializeComponent();
            BindingContext = new MoreMenuViewModel();
        }

        private void InitializeComponent()
        {
            GuillotineMoreMenuPage = this;

            var userNameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };
            userNameLabel.SetBinding(Label.TextProperty, nameof(MoreMenuViewModel.UserDisplayName));

            var balanceLabel = new Label();
            balanceLabel.SetBinding(Label.TextProperty, nameof(MoreMenuViewModel.AccountBalance));

            var myAccountButton = new Button { Text = "My Account" };
            myAccountButton.SetBinding(Button.CommandProperty, nameof(MoreMenuViewModel.ShowMyAccountPageCommand));

            var connectionLabel = new Label
            {
                Text = "No network connection",
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center
            };
            feConnection = new Frame
            {
                BackgroundColor = Color.Red,
                Padding = 8,
                Content = connectionLabel
            };
            feConnection.SetBinding(VisualElement.IsVisibleProperty, nameof(MoreMenuViewModel.NetworkConnectionNotFound));

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 16,
                    Spacing = 12,
                    Children =
                    {
                        userNameLabel,
                        balanceLabel,
                        myAccountButton,
                        CreateMenuItem("About", nameof(MoreMenuViewModel.ShowAboutPageCommand)),
                        CreateMenuItem("Terms and Conditions", nameof(MoreMenuViewModel.ShowTermsPageCommand)),
                        CreateMenuItem("Privacy Policy", nameof(MoreMenuViewModel.ShowPrivacyPageCommand)),
                        CreateMenuItem("Responsible Play", nameof(MoreMenuViewModel.ShowResponsiblePlayPageCommand)),
                        CreateMenuItem("Support", nameof(MoreMenuViewModel.ShowSupportPageCommand)),
                        CreateMenuItem("Logout", nameof(MoreMenuViewModel.LogoutCommand)),
                        feConnection
                    }
                }
            };
        }

        private static View CreateMenuItem(string title, string commandPath)
        {
            var titleLabel = new Label
            {
                Text = title,
                VerticalTextAlignment = TextAlignment.Center
            };
            var titleTap = new TapGestureRecognizer();
            titleTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            titleLabel.GestureRecognizers.Add(titleTap);

            var arrowLabel = new Label
            {
                Text = ">",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            var arrowTap = new TapGestureRecognizer();
            arrowTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            arrowLabel.GestureRecognizers.Add(arrowTap);

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { titleLabel, arrowLabel }
            };
        }
    }
}
