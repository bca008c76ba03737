/*
 * Defines the session values for the signed-in user: login state, identifiers, nickname, current
 * league and team, NFL week and any impersonated user.
 */
namespace Guillotine.Shared.Models
{
    public class SessVars
    {
        public string SessionID { get; set; }
        public bool IsLoggedIn { get; set; }
        public int SiteUserID { get; set; }
        public string UserEmailAddress { get; set; }
        public string UserNickname { get; set; }
        public string DbID { get; set; }
        public int LeagueID { get; set; }
        public int TeamID { get; set; }
        public string TeamName { get; set; }
        public int NFLWeek { get; set; }
        public string ImpersonatingUser { get; set; }

        /// <summary>
        /// Every string starts as empty rather than null and every number as zero, so code that
        /// reads or concatenates these values before login sees blanks instead of nulls.
        /// </summary>
        public SessVars()
        {
            SessionID = "";
            IsLoggedIn = false;
            SiteUserID = 0;
            UserEmailAddress = "";
            UserNickname = "";
            DbID = "";
            LeagueID = 0;
            TeamID = 0;
            TeamName = "";
            NFLWeek = 0;
            ImpersonatingUser = "";
        }
    }
}
