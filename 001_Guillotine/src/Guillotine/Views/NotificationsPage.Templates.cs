/*
 * Each loader builds a new view tree every time it is called, which lets it serve as a
 * DataTemplate's factory. The views bind by path and resolve against whatever the list sets as
 * their BindingContext: a group for the header, a UserActivityItem for a row. Only the row's tap
 * reaches outside the item, through the page held in root.
 */
using Xamarin.Forms;

namespace Guillotine.Views
{
    // The two template loaders that InitializeComponent (Guillotine/Guillotine/Views/NotificationsPage.xaml.cs) hands to
    // the activity list: a group's header (the date the list is grouped by) and one
    // activity (UserActivityItem), which taps through the page's ActivityTappedCommand.
    public partial class NotificationsPage : ContentPage
    {
        private sealed class GroupHeaderTemplateLoader
        {
            internal NotificationsPage root;

            internal object LoadDataTemplate()
            {
                var header = new Label { FontAttributes = FontAttributes.Bold, Margin = new Thickness(10, 5, 10, 5) };
                // Key is read from the group object the list gives the header, so the group type
                // must expose a Key property, or the header stays blank.
                header.SetBinding(Label.TextProperty, "Key");
                return header;
            }
        }

        private sealed class ItemTemplateLoader
        {
            /// <summary>
            /// Must be set before the list loads its first row, since each tap binding takes this
            /// page as its source.
            /// </summary>
            internal NotificationsPage root;

            internal object LoadDataTemplate()
            {
                var title = new Label { FontAttributes = FontAttributes.Bold };
                title.SetBinding(Label.TextProperty, "ActivityTitle");

                var text = new Label();
                text.SetBinding(Label.TextProperty, "NotificationText");

                var time = new Label { FontSize = 11 };
                // The format drops the date and keeps hour, minutes and designator, so under an
                // English culture an activity at 14:05 shows as 2:05 PM.
                time.SetBinding(Label.TextProperty, new Binding("ActivityDateTime", stringFormat: "{0:h:mm tt}"));

                var item = new StackLayout { Spacing = 2, Padding = new Thickness(10, 5, 10, 5), Children = { title, text, time } };
                var tap = new TapGestureRecognizer();
                // Because the source is the page, BindingContext here is the page's view model and
                // not the row's item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ActivityTappedCommand", source: root));
                // The dot passes the whole tapped UserActivityItem to ActivityTappedCommand.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                item.GestureRecognizers.Add(tap);
                return item;
            }
        }
    }
}
