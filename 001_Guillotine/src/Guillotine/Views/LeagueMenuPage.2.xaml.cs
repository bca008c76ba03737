using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueMenuPage : ContentPage
    {
        public LeagueMenuPage ()
        {
            var pageAppearing = new EventToCommandBehavior { EventName = nameof(Appearing) };
            pageAppearing.SetBinding(EventToCommandBehavior.CommandProperty, nameof(LeagueMenuViewModel.PageAppearingCommand));
            Behaviors.Add(pageAppearing);

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        MenuRow(nameof(LeagueMenuViewModel.StandingsCommand), "Standings"),
                        MenuRow(nameof(LeagueMenuViewModel.ChopDataCommand), "Chop Data"),
                        MenuRow(nameof(LeagueMenuViewModel.GraveyardCommand), "Graveyard"),
                        MenuRow(nameof(LeagueMenuViewModel.TransactionsCommand), "Transactions"),
                        MenuRow(nameof(LeagueMenuViewModel.FAABReportCommand), "FAAB Report"),
                        MenuRow(nameof(LeagueMenuViewModel.DropPlayerCommand), "Drop Player"),
                        MenuRow(nameof(LeagueMenuViewModel.TeamRostersCommand), "Team Rosters"),
                        MenuRow(nameof(LeagueMenuViewModel.DraftBoardCommand), "Draft Board"),
                        MenuRow(nameof(LeagueMenuViewModel.LeagueSettingsCommand), "League Settings"),
                        WithTap(new Label { Text = "Back" }, nameof(LeagueMenuViewModel.ShowLeagueMenuCommand))
                    }
                }
            };
        }

        private static View MenuRow(string commandPath, string text)
        {
            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    WithTap(new Image(), commandPath),
                    WithTap(new Label { Text = text }, commandPath),
                    WithTap(new Label(), commandPath)
                }
            };
        }

        private static View WithTap(View view, string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            view.GestureRecognizers.Add(tap);
            return view;
        }
    }
}
