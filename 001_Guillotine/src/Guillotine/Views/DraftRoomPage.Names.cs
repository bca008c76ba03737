using Xamarin.Forms;

namespace Guillotine.Views
{
    // What the swipe templates read: the page whose handlers their DRAFT image and label use
    // (ax: the queued players' row, Compiled/Views/DraftRoomPage.xaml.cs; av: the available players' row, Guillotine/Views/DraftRoomPage.xaml.cs).
    public partial class DraftRoomPage : ContentPage
    {
        private sealed partial class ax
        {
            internal DraftRoomPage root;
        }

        private sealed partial class av
        {
            internal DraftRoomPage root;
        }
    }
}
