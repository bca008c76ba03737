/*
 * Handles taps on a Syncfusion ranking list: tapping a record opens a player card popup for that
 * player, and tapping a column header re-sorts the list by the property that header names. Two
 * fields hold the current sort property and direction, so tapping the same header again flips the
 * direction, while a different header starts ascending.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Guillotine.Services;
using Guillotine.ViewModels;
using Guillotine.Shared.Models;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;

namespace Guillotine.Views
{
    public partial class NewsPage : ContentPage
    {
        /// <summary>
        /// Initial sort state, so a first tap on the SiteRanking header sorts descending.
        /// </summary>
        private string currentSortingProperty = "SiteRanking";
        private ListSortDirection currentDirection = ListSortDirection.Ascending;

        private void sflvRankings_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // Only record rows open a card; other item types are ignored.
            if (e.ItemType == ItemType.Record)
            {
				ShowPlayer((TortaFenPlayerRanking)e.ItemData);
            }
        }

        private void OnHeaderTapped(object sender, EventArgs e)
        {
            // The header's tap parameter carries the name of the property to sort by.
            var propertyName = ((e as TappedEventArgs).Parameter).ToString();
            var sortDirection = ListSortDirection.Ascending;
            if (this.currentSortingProperty == propertyName)
                sortDirection = currentDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            this.currentDirection = sortDirection;
            this.currentSortingProperty = propertyName;
            // Clearing first leaves exactly one active sort descriptor.
            this.sflvRankings.DataSource.SortDescriptors.Clear();
            this.sflvRankings.DataSource.SortDescriptors.Add(new SortDescriptor
            {
                PropertyName = propertyName,
                Direction = this.currentDirection
            });
        }


		private async Task ShowPlayer(TortaFenPlayerRanking player)
		{
			if (player is null)
			{
				return;
			}

            var playerCardPage = new PlayerCardPopup();
			// The popup's view model gets the app-wide league ID and the tapped player's ID.
			playerCardPage.BindingContext = new PlayerCardPopupViewModel()
			{
                 LeagueID = App.leagueID,
                 PlayerID = player.PlayerID
            };
            await NavigationUtility.PushAsync(playerCardPage, true);
		}
    }
}
