/*
 * Builds the contest lobby page for one league and binds it to a view model created from that
 * league id. The constructor swaps in the bound lobby content only when the view model already has
 * a lobby, and it pads the main frame below the status bar. Two click handlers are wired up: one
 * opens a draft preview popup for the selected user, and the other shares a join link.
 */
using FFImageLoading.Forms;
using Guillotine.Helpers;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class ContestLobbyPage : ContentPage
    {
        public DraftPreviewResponse draftPreviewResponse;
        ContestLobbyViewModel viewModel;
        int leagueId;

        public ContestLobbyPage(int leagueId)
        {
            InitializeComponent();
            this.leagueId = leagueId;
            viewModel = new ContestLobbyViewModel(leagueId);
            this.BindingContext = viewModel;

            // The lobby content replaces the scroll view's content only when ContestLobby already
            // exists at construction; otherwise the scroll view keeps its XAML-defined content.
            if (viewModel.ContestLobby != null)
            {
                contestLobbyScrollView.Content = ContestLobbyBindingContent;
            }

            // Adjust padding based on Custom Status Bar height
            mainFrame.Padding = new Thickness(0, Utils.GetStatusBarHeight(), 0, 0);
        }

        async void draftPreview_Clicked(System.Object sender, System.EventArgs e)
        {
            // The preview is awaited first so that the popup opens with data already loaded; the
            // round count comes from the lobby's draft settings.
            draftPreviewResponse = await DraftService.GetDraftPreviewForUser(draftUserResultsListView.SelectedUser.Id, viewModel.ContestLobby.LeagueLobby.DraftSettings.NumberOfDraftRounds);
            await this.Navigation.PushPopupAsync(new DraftPreviewPopupPage(draftPreviewResponse, draftUserResultsListView.SelectedUser, viewModel.ContestLobby.LeagueLobby, leagueId));
        }

        async void share_Clicked(System.Object sender, System.EventArgs e)
        {
            // If ContestLobby or LeagueLobby is null, the null-conditional chain yields null and
            // the interpolation inserts nothing, so the link ends right after "join/".
            await Share.RequestAsync(new ShareTextRequest($"Share this link with your friends and family to join my Guillotine League!\n\nhttps://fantasy.example/land/join/{viewModel.ContestLobby?.LeagueLobby?.LeagueId}"));
        }
    }
}
