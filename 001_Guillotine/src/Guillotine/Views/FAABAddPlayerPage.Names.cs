using Xamarin.Forms;

namespace Guillotine.Views
{
    // What the page's row templates read: the page, and the elements its lists sit in,
    // which the constructor hands them when it makes the lists' DataTemplates.
    public partial class FAABAddPlayerPage : ContentPage
    {
        // One player of the pool, with its add button (Guillotine/Views/FAABAddPlayerPage.RowTemplate.cs).
        private sealed partial class PlayerPoolRowLoader
        {
            /// <summary>
            /// Set when the constructor makes the pool list's DataTemplate, before any row is
            /// loaded.
            /// </summary>
            internal FAABAddPlayerPage root;
            internal object[] parentValues;
        }

        // One contingency player, with the bid and the up, down and remove buttons (Guillotine/Guillotine/Guillotine/Views/FAABAddPlayerPageOBSOLETE.xaml.cs).
        private sealed partial class ContingencyPlayerRowLoader
        {
            /// <summary>
            /// Set when the constructor makes the contingency list's DataTemplate, before any row
            /// is loaded.
            /// </summary>
            internal FAABAddPlayerPage root;
            internal object[] parentValues;
        }
    }
}
