using Xamarin.Forms;

namespace Guillotine.Views
{
    // The closure fields of the chopped-team template (Guillotine/Views/LeagueScoreboardPage.ChoppedTeamTemplate.xaml.cs):
    // the page and the elements above the template, where its resources are looked up first.
    public partial class LeagueScoreboardPage : ContentPage
    {
        private sealed partial class ChoppedTeamRowLoader
        {
            /// <summary>
            /// Internal on a private nested class still lets the enclosing page assign both fields.
            /// </summary>
            internal LeagueScoreboardPage root;
            internal object[] parentValues;
        }
    }
}
