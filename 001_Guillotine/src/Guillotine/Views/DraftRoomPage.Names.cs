using Xamarin.Forms;

namespace Guillotine.Views
{
    // What the swipe templates read: the page whose handlers their DRAFT image and label use
    // (QueuedPlayerSwipeTemplateLoader: the queued players' row, Compiled/Views/DraftRoomPage.xaml.cs; AvailablePlayerSwipeTemplateLoader: the available players' row, Guillotine/Views/DraftRoomPage.xaml.cs).
    public partial class DraftRoomPage : ContentPage
    {
        private sealed partial class QueuedPlayerSwipeTemplateLoader
        {
            /// <summary>
            /// Left null until assigned; a row template built before then has no page to route its
            /// DRAFT handlers to.
            /// </summary>
            internal DraftRoomPage root;
        }

        private sealed partial class AvailablePlayerSwipeTemplateLoader
        {
            internal DraftRoomPage root;
        }
    }
}
