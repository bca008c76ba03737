/*
 * Valid is 1 and failures start at 100, so the default value 0 matches no member.
 */
namespace Guillotine.Shared.Models
{
    public enum UserCanJoinLeagueValidationStatusCode
    {
        Valid = 1,
        InsufficientInfoToFindLeague = 100,
        UserNotLoggedIn = 101,
        UserAlreadyOwnsATeamInLeague = 102,
        MaxTeamFilledInLeague = 103,
        LeagueCommissionerHasLockedLeague = 104,
        DraftHasBeenStarted = 105
    }
}
