using Xamarin.Forms;

namespace Guillotine.Views
{
    // The page's named elements. Its view is built in C# (InitializeComponent in MoreMenuPage.xaml.cs), which assigns
    // these fields; in the first commit they came from a .xaml that is not in the tree, so they are declared here.
    public partial class MoreMenuPage
    {
        MoreMenuPage GuillotineMoreMenuPage;
        Frame feConnection;
    }
}
