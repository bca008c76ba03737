using Xamarin.Forms;

namespace Guillotine.Views
{
    // The page's named elements, which its view built in C# (InitializeComponent in MoreMenuPage.xaml.cs) assigns.
    public partial class MoreMenuPage
    {
        MoreMenuPage GuillotineMoreMenuPage;
        Frame feConnection;
    }
}
