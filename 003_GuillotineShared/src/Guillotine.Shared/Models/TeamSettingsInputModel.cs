/*
 * Team settings request in three forms: with a logo filename, bare, or carrying a TeamSettingsVM.
 * The first constructor takes the session ID before the LTUID, while the other two take the LTUID
 * first. Both are strings, so a swapped pair still compiles.
 */
namespace Guillotine.Shared.Models
{
    public class TeamSettingsInputModel
    {
        public string SessionID { get; set; }

        public string LTUID { get; set; }

        public TeamSettingsVM TeamSettings { get; set; }

        public string TeamLogoFilename { get; set; }

        public TeamSettingsInputModel(string sessionID, string ltuid, string teamLogoFilename)
        {
            SessionID = sessionID;
            LTUID = ltuid;
            TeamLogoFilename = teamLogoFilename;
        }

        public TeamSettingsInputModel(string ltuid, string sessionID)
        {
            LTUID = ltuid;
            SessionID = sessionID;
        }

        public TeamSettingsInputModel(string ltuid, string sessionID, TeamSettingsVM teamSettings)
        {
            LTUID = ltuid;
            SessionID = sessionID;
            TeamSettings = teamSettings;
        }
    }
}
