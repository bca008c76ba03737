using Xamarin.Forms;

namespace Guillotine.Views
{
    // What InitializeComponent (Views/ViewMessageThreadPage.xaml.cs) builds in code: the page's
    // named element, and the loader of the reply rows it hands to the replies list.
    public partial class ViewMessageThreadPage : ContentPage
    {
        private ViewMessageThreadPage GuillotineViewMessageThreadPage;

        // One reply: the page's reply template (Guillotine/Views/ViewMessageThreadPage.xaml.cs).
        private sealed class ReplyTemplateLoader
        {
            internal ViewMessageThreadPage root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                return root.CreateMessageReplyTemplate().CreateContent();
            }
        }
    }
}
