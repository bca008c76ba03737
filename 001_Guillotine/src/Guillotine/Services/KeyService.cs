namespace Guillotine.Services
{
    // The names under which the app keeps its flags in SecureStorage.
    public static class KeyService
    {
        public const string KeyContestLobbyViewIndex = "ContestLobbyViewIndex";
        public const string KeyShowPublicLeaguesComingSoonMessage = "ShowPublicLeaguesComingSoonMessage";
    }
}
