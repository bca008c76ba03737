using Xamarin.Forms;

namespace Guillotine.Views
{
    // What InitializeComponent (Guillotine/Guillotine/Views/FAABDropPlayerPageOBSOLETE.xaml.cs) uses:
    // the loader of the roster rows it hands to the roster list.
    public partial class FAABDropPlayerPage : ContentPage
    {
        // One rostered player, with its drop button: the page's roster template (Guillotine/Views/FAABDropPlayerPageOBSOLETE.LoadDataTemplate.xaml.cs).
        private object LoadRosterPlayerTemplate()
        {
            // parentValues holds the page, so the row's name and resource lookups search the
            // page's name scope and Resources before the application's.
            return new RosterPlayerRowLoader { root = this, parentValues = new object[] { this } }.LoadDataTemplate();
        }

        private sealed partial class RosterPlayerRowLoader
        {
            internal FAABDropPlayerPage root;
            internal object[] parentValues;
        }
    }
}
