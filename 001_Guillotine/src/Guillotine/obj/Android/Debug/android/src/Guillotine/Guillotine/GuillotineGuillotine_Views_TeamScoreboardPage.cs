/*
 * Code-behind for a team scoreboard page. It picks one of three lineup views from the score's lock
 * and season-long flags, fills the states grid, and binds the page's update flag to that score.
 * Several grid handlers set the header height and selected row heights. Tap and picker handlers
 * pass rescoring, navigation and height toggling to the view model or the shell, and picking a
 * states row opens a game filter for that player.
 */
using System;
using System.Threading.Tasks;
using Guillotine.Client;
using Guillotine.Shared.Models;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\TeamScoreboardPageObsolete.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class TeamScoreboardPage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Only the header row (index 0) is sized here, at 42. Setting Handled makes the grid use
        /// this height, while every other row keeps the grid's default.
        /// </summary>
        private void SfDataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e) {
            if (e.RowIndex == 0) {
                e.Height = 42;
                e.Handled = true;
            }
        }

        private async Task LoadLineups(TeamScoreModel score) {
            // An unlocked game always gets the scratch view, whatever IsSeasonLong says. A locked
            // season-long score gets ProLineupVersion, and a locked score that is not season-long
            // gets OneDayVersion.
            var view =
                !score.GameIsLocked ? ScratchVersion :
                score.IsSeasonLong ? ProLineupVersion :
                OneDayVersion;

            await view.LoadLineups(score);

            // The states grid is filled only after the chosen view has finished loading.
            StatesGrid.ItemsSource = score.GuillotineTeam.States;

            // The binding source is the score itself rather than the page's BindingContext. Each
            // call replaces the earlier HasUpdates binding, so the flag follows the most recently
            // loaded score.
            this.SetBinding(HasUpdatesProperty, new Binding(nameof(score.HasUpdates), source: score));
        }

        private void StatesGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e) {
            if (e.RowIndex == 0) {
                e.Height = 40;
                e.Handled = true;
            }
        }

        private void ProGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e) => QueryDataRowHeight(e);
        private void ScratchGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e) => QueryDataRowHeight(e);
        private void OneDayGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e) => QueryDataRowHeight(e);

        /// <summary>
        /// The three lineup grids share this handler. The header row gets 34 and row 10 gets 46,
        /// and all other rows are left to the grid.
        /// </summary>
        private void QueryDataRowHeight(QueryRowHeightEventArgs e) {
            if (e.RowIndex == 0) {
                e.Height = 34;
                e.Handled = true;
            } else if (e.RowIndex == 10) {
                e.Height = 46;
                e.Handled = true;
            }
        }

        /// <summary>
        /// This handler sets Handled for every row, unlike the others, so each row is fixed at 36
        /// except row 27, which gets 46.
        /// </summary>
        private void GridCompatibility_QueryRowHeight(object sender, QueryRowHeightEventArgs e) {
            if (e.RowIndex == 0) {
                e.Height = 36;
            } else if (e.RowIndex == 27) {
                e.Height = 46;
            } else
                e.Height = 36;

            e.Handled = true;
        }

        private void GameCode_Tapped(object sender, EventArgs e) {
            ViewModel.GameCode_Tapped();
        }

        /// <summary>
        /// A null new value skips the rescore, but the picker title is reset to its prompt in both
        /// cases.
        /// </summary>
        private void RescorePickerBoxView_ValueChanged(object sender, Syncfusion.SfPicker.XForms.ValueChangedEventArgs e) {
            var team_to_act_for = e.NewValue?.ToString();
            if (team_to_act_for != null)
                ViewModel.RescoreTeam(team_to_act_for);

            RescorePickerBoxView.Title = "Rescore team...";
        }

        /// <summary>
        /// The parameterless RescoreTeam overload runs only when the user picks OK in the
        /// confirmation dialog.
        /// </summary>
        async void RescoreTapped(System.Object sender, System.EventArgs e) {
            if (await DisplayAlert("Confirm rescore",
                "Are you sure you want to rescore this team? Any manual changes will get reset to the calculated score.",
                "OK", "Cancel"))
                ViewModel.RescoreTeam();
        }

        /// <summary>
        /// Each read of this property builds a new Command. The new modifier hides an inherited
        /// member with the same name.
        /// </summary>
        public new Command PopoutCommand => new Command(ToggleSize);
        private void ToggleSize() {
            ViewModel.IsFullHeight = !ViewModel.IsFullHeight;
            // Full height uses RequestedHeight. The collapsed height is 220 on Android and 240 on
            // other platforms.
            HeightRequest = ViewModel.IsFullHeight ? RequestedHeight : Device.RuntimePlatform == Device.Android ? 220 : 240;
        }

        private void ScratchOrWeekly_Tapped(object sender, EventArgs e) {
            this.WeeklyOrScratch(null);
        }

        private void WaiverHistoryIcon_Tapped(object sender, EventArgs e) {
            this.WaiverOrTransactionHistory(null);
        }

        private void StatesGrid_Selected(object sender, ItemEventArgs e) {
            // The cast throws if the row data is not a PlayerCellViewModel.
            var pcv = (PlayerCellViewModel)e.RowData;
            var player = pcv.PlayerScore();

            var filterController = new FilterController();

            // When the row has no player score, no filter is shown.
            if (player != null) {
                var title = player.ShortName();
                // The lambdas capture the player, so each game list is fetched only when the
                // controller calls it, not at this point.
                filterController.NormalGames = () => ViewModel.AllSelectedWeeklyPlayerGames(player.Statsid);
                filterController.ScratchGames = () => ViewModel.AllScratchPlayerGames(player.Statsid);
                filterController.OneDayGames = () => ViewModel.AllPlayerOneDayGames(player.Statsid);
                filterController.ResetFilter = () => ViewModel.FilterGames(player.Statsid);
                filterController.SetFilter(title, ViewModel.GamesFiltered);

                filterController.Show(title, true);
            }
        }

        private void StatesGrid_SelectionChanged(object sender, SelectionChangedEventArgs e) {

        }

        private void HandwrittenScoreCard_Clicked(object sender, EventArgs e) {
            ((AppShell)Shell.Current).DisplayScorecardEntryPage(ViewModel.Score);
        }

        private void NavigateToPlayerStats(string statsid, string team) {
            ((AppShell)Shell.Current).DisplayPlayer(statsid);
        }

        /// <summary>
        /// Builds one horizontal row of seven views in slot, headshot, name, summary, score,
        /// status, points order. The nameof calls only supply property names, and each binding
        /// resolves against whatever binding context the row receives.
        /// </summary>
        private static DataTemplate CreatePlayerScoreTemplate() => new DataTemplate(() => {
            var slot = new Label();
            slot.SetBinding(Label.TextProperty, nameof(PlayerScoreVM.StartingSlot));

            var headshot = new Image();
            headshot.SetBinding(Image.SourceProperty, nameof(PlayerScoreVM.HeadshotImageUrl));

            var name = new Label();
            name.SetBinding(Label.TextProperty, nameof(PlayerScoreVM.FirstInitialAndLastNameAndNFLTeam));

            var statSummary = new Label();
            statSummary.SetBinding(Label.TextProperty, nameof(PlayerScoreVM.StatSummaryText));

            var gameScore = new Label();
            gameScore.SetBinding(Label.TextProperty, nameof(PlayerScoreVM.GameScore));

            var gameStatus = new Label();
            gameStatus.SetBinding(Label.TextProperty, nameof(PlayerScoreVM.GameStatus));

            var points = new Label();
            points.SetBinding(Label.TextProperty, nameof(PlayerScoreVM.Points));

            return new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Children = { slot, headshot, name, statSummary, gameScore, gameStatus, points }
            };
        });
    }
}
