using Xamarin.Forms;

namespace Guillotine.Views
{
    // The named element that InitializeComponent (Guillotine/Views/LeagueMenuPage.xaml.cs) builds in code and assigns;
    // the page has no .xaml to declare it.
    public partial class LeagueMenuPage : ContentPage
    {
        private LeagueMenuPage GuillotineLeagueMenuPage;
    }
}
