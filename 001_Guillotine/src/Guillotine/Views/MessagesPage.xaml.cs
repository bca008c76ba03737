using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    // The chat inbox (AppShell's "MessagesPage" route, the header's chat button): each league with its most recent
    // message (MessagePageViewModel); tapping one opens that league's chat.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesPage : ContentPage
    {
        public MessagesPage()
        {
            InitializeComponent();
        }
    }
}
