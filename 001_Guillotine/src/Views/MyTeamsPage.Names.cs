using Xamarin.Forms;

namespace Guillotine.Views
{
    // What InitializeComponent (UWPToForms/Guillotine/Guillotine/Views/MyTeamsPage.xaml.cs) fills:
    // the chain of parent elements the team-row template (Views/MyTeamsPage.cs) looks names and resources up in.
    public partial class MyTeamsPage : ContentPage
    {
        private sealed partial class LiveTeamRowLoader
        {
            internal object[] parentValues;
        }
    }
}
