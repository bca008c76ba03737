/*
 * A modal popup page for direct chat messages that keeps its message list scrolled to the newest
 * entry. The constructor subscribes to the list's data source collection changes, and each change
 * with at least one message in the view model queues a scroll to the last message. Neither a
 * background tap nor the back button closes the popup.
 */
using System.Collections.Specialized;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueChatDirectMessagePopup : PopupPage
    {
        /// <summary>
        /// Yields null when BindingContext is not this view model type.
        /// </summary>
        LeagueChatDirectMessagePopupViewModel ViewModel => this.BindingContext as LeagueChatDirectMessagePopupViewModel;

        public LeagueChatDirectMessagePopup()
        {
            InitializeComponent();

            CloseWhenBackgroundIsClicked = false;

            this.sflvMessages.DataSource.SourceCollectionChanged += DataSource_SourceCollectionChanged;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }

        private void DataSource_SourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (ViewModel.ChatMessages.Count > 0)
            {
                // Queued on the UI thread; with three messages it scrolls to index 2, aligned at
                // the end and without animation.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.sflvMessages.ScrollTo(ViewModel.ChatMessages[ViewModel.ChatMessages.Count - 1], Syncfusion.ListView.XForms.ScrollToPosition.End, false);
                });
            }
        }
    }
}
