/*
 * League type codes start at 200, so the default value 0 matches no named member.
 */
namespace Guillotine.Shared.Models
{
    public enum LeagueType
    {
        GuillotinePlayoffSystem = 200,
        GuillotineLastManStanding = 201,
        GuillotineSuperChopLeague = 202,
        GuillotineSuperChopPlayoffsLeague = 203,
        GuillotineZombieLeague = 204,
        GuillotineSuperChopContestPlaceholder = 300,
        GuillotineteenieIdentifier = 400,
    }
}
