/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.Shared;
using Syncfusion.SfListView.XForms;
using Xamarin.CommunityToolkit.UI.Views;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamScoreboardPage : ContentPage
    {
        public TeamScoreboardPage()
        {
            // Creates the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
