using Xamarin.Forms;

namespace Guillotine.Views
{
    // The named element that InitializeComponent (Views/TeamSettingsPage.xaml.cs) builds in code and assigns;
    // the page has no .xaml to declare it.
    public partial class TeamSettingsPage : ContentPage
    {
        private TeamSettingsPage GuillotineTeamSettingsPage;
    }
}
