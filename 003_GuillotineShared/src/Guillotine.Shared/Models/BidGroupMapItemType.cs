/*
 * Tags rows as a header, an entry or an add row for primary, contingency and drop players.
 */
namespace Guillotine.Shared.Models
{
    public enum BidGroupMapItemType
    {
        PrimaryPlayerHeader = 1,
        PrimaryPlayer = 2,
        AddPrimaryPlayer = 3,
        ContingencyPlayersHeader = 4,
        ContingencyPlayer = 5,
        AddContingencyPlayers = 6,
        DropPlayersHeader = 7,
        DropPlayer = 8,
        AddDropPlayers = 9
    }
}
