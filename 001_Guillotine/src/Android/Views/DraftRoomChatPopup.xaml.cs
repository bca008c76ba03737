/*
 * Shows the draft room chat as a popup that background taps and the Android back button cannot
 * close. Each time the page appears it creates a new completion source, and disappearing completes
 * it with true, so callers can await PopupClosedTask to learn when the popup has closed. Scrolling
 * works by giving the view model a callback that moves the list to the newest message.
 */
using System;
using System.Threading.Tasks;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Guillotine.Views;
using Rg.Plugins.Popup.Pages;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DraftRoomChatPopup : PopupPage
	{
    	private TaskCompletionSource<bool> _taskCompletionSource;
		DraftRoomChatPopupViewModel viewModel;

		DraftRoomChatPopupViewModel ViewModel { get { return this.BindingContext as DraftRoomChatPopupViewModel; } }

		public DraftRoomChatPopup()
        {
            try
            {
			    InitializeComponent();
                // This is read once here, while the ViewModel property reads BindingContext again
                // on each access.
                viewModel = (DraftRoomChatPopupViewModel)this.BindingContext;

                this.CloseWhenBackgroundIsClicked = false;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The source is only created in OnAppearing, so read this after the popup has been shown.
        /// </summary>
        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A new source on each appearance gives a reopened popup a task that is not yet
            // completed.
            _taskCompletionSource = new TaskCompletionSource<bool>();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            var result = true;
            _taskCompletionSource.SetResult(result);
        }

        public void ScrollToBottomOfChatMessages(object sender, EventArgs e)
        {
            try
            {
                // This only stores the scroll action; the view model runs it later.
                ViewModel.RefreshChatScrollDown = () =>
                {
                    try
                    {
                        // An empty list has no last item to scroll to, so nothing happens.
                        if (ViewModel.LeagueChatMessages.Count > 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // Passing false scrolls without animation.
                                this.sflvLeagueChatMessages.ScrollTo(ViewModel.LeagueChatMessages[ViewModel.LeagueChatMessages.Count - 1], Syncfusion.ListView.XForms.ScrollToPosition.End, false);
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                };
            }

            catch (Exception ex)
            {
            }

        }

        protected override bool OnBackButtonPressed()
        {
            // Prevent hardware back button for Android users
            return true;
        }
    }


}
