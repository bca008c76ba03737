namespace Guillotine.Services
{
    // The Shell routes the view models navigate to by name.
    // Tab pages are AppShell items, reached by absolute route; the others are the routes AppShell registers.
    public static class Routes
    {
        public const string SetLineupPage = "//SetLineupPage";
        public const string LeagueScoreboardPage = "//LeagueScoreboardPage";
        public const string LeagueMenuPage = "LeagueMenuPage";
        public const string PlayerCardPage = "PlayerCardPage";
        public const string FCFSAddPlayerPage = "FCFSAddPlayerPage";
        public const string FCFSDropPlayerPage = "FCFSDropPlayerPage";
    }
}
