using System;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class NotificationsPage : ContentPage
    {
        public NotificationsPage()
        {
            InitializeComponent();
        }

        private void GoBackEvent(object sender, EventArgs e)
        {
            NavigationUtility.GoToAsync("..");
        }

        /// <summary>
        /// Handles the QueryItemSize event of the ListView control so that records
        /// whose activity title is empty are collapsed to zero height
        /// </summary>
        private void ListView_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            // Only record rows are checked; a null title does not equal "" and its row stays
            // visible.
            if (e.ItemType == ItemType.Record && (e.ItemData as UserActivityItem).ActivityTitle == "")
            {
                e.ItemSize = 0;
                // Without Handled set, the list ignores the ItemSize given here and keeps its
                // default row height.
                e.Handled = true;
            }
        }
    }
}
