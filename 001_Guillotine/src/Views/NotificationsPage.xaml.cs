/*
 * Binds the page's list view to an Activities collection for display.
 */
using Guillotine.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class NotificationsPage : ContentPage
    {
        private void ApplyBindings()
        {
            // nameof gives only the path text "Activities"; it resolves against whatever
            // BindingContext the list has at runtime.
            listLeagues.SetBinding(SfListView.ItemsSourceProperty, nameof(NotificationPageViewModel.Activities), BindingMode.Default);
        }
    }
}
