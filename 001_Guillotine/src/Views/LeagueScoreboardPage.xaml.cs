using Guillotine.Controls;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    /// <summary>
    /// LeagueScoreboardPage: Page for displaying scoreboards of guillotine teams in the league.
    /// Extends ContentPage and uses Xamarin.Forms XAML for the UI layout.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueScoreboardPage : ContentPage
    {
    }
}
