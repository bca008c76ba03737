/*
 * Gives the chat page a view-model callback that scrolls the message list to its newest entry.
 */
using System;

using Xamarin.Forms;
using Syncfusion.ListView.XForms;

using Guillotine.ViewModels;
using Guillotine.Shared.Models;

namespace Guillotine.Views
{
    public partial class LeagueChatPage : ContentPage
    {
        LeagueChatViewModel ViewModel => BindingContext as LeagueChatViewModel;

        /// <summary>
        /// Scrolls nothing itself; it only installs the callback, which the view model runs later.
        /// </summary>
        protected void ScrollToBottomOfChatMessages(object sender, EventArgs e)
        {
            ViewModel.RefreshScrollDown = () =>
            {
                // Skipped on an empty list, where Count - 1 would be -1.
                if (ViewModel.LeagueChatMessages.Count > 0)
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        sflvLeagueChatMessages.ScrollTo(ViewModel.LeagueChatMessages[ViewModel.LeagueChatMessages.Count - 1], Syncfusion.ListView.XForms.ScrollToPosition.End, false);
                    });
            };   
        }
    }
}
