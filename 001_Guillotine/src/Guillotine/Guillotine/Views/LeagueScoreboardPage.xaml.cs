/*
 * Two click handlers switch the scoreboard between its live-scoring and standings views by
 * swapping active and inactive styles from the app-wide resource dictionary on the two menu
 * buttons and their underline frames, then showing one view and hiding the other.
 */
using System;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class LeagueScoreboardPage : ContentPage
    {
        private void ShowLiveScoring(object sender, EventArgs e)
        {
            LiveScoringButton.Style = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
            StandingsButton.Style = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            LiveScoringFrame.Style = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
            StandingsFrame.Style = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

            // Both flags are set outright rather than toggled, so repeated taps on the same button
            // leave the page unchanged.
            LiveScoringView.IsVisible = true;
            StandingView.IsVisible = false;
        }

        /// <summary>
        /// Mirror of ShowLiveScoring with the roles of every control reversed.
        /// </summary>
        private void ShowStanding(object sender, EventArgs e)
        {
            StandingsButton.Style = (Style)Application.Current.Resources["DraftRoomMenuBarButtonActive"];
            LiveScoringButton.Style = (Style)Application.Current.Resources["DraftRoomMenuBarButtonInactive"];
            StandingsFrame.Style = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineActive"];
            LiveScoringFrame.Style = (Style)Application.Current.Resources["DraftRoomMenuButtonsUnderlineInactive"];

            LiveScoringView.IsVisible = false;
            StandingView.IsVisible = true;
        }
    }
}
