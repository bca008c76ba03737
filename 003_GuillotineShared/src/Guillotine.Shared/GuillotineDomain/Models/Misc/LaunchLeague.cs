/*
 * Holds the state needed to open a league for the user's team: whether one was found, its
 * identifiers and name, draft completion and the last activity-feed event read.
 */
namespace Guillotine.Shared.Models
{
	public class LaunchLeague
	{
        public bool LeagueFound { get; set; }
        public int LeagueID { get; set; }
        public int TeamID { get; set; }
        public string LTUID { get; set; }
        public string LeagueName { get; set; }
        public bool DraftComplete { get; set; }
        public int LastReadActivityFeedEventID { get; set; }
    }
}
