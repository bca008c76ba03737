/*
 * League formats; Featured is zero, so an unset value reads as Featured, not Unknown.
 */
namespace Guillotine.Shared.Models
{
    public enum LeagueFormat
    {
        Featured = 0,
        Unknown = 1,
        Classic = 2,
        BestBall = 3,
        OptimalLineup = 4,
        SecondChance = 5,
        SuperChop = 6
    }
}
