using System;
using System.Collections.Generic;

namespace Guillotine.Shared.Models
{
    // Models the server returns;
    // members are the ones their users read.

    public class Lookup
    {
        public int LookupID { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string LongName { get; set; }
        public string Description { get; set; }

        public Lookup()
        {
        }

        public Lookup(int lookupID, string name)
        {
            LookupID = lookupID;
            Name = name;
            LongName = name;
            ShortName = name;
        }

        public Lookup(string longName, string shortName)
        {
            Name = longName;
            LongName = longName;
            ShortName = shortName;
        }

        public override string ToString()
        {
            return LongName ?? Name ?? ShortName;
        }
    }

    public class MyTeamsFlyoutTeam
    {
        public string LTUID { get; set; }
        public int LeagueID { get; set; }
        public string LeagueName { get; set; }
        public int TeamID { get; set; }
        public bool Favorite { get; set; }
        public bool DraftComplete { get; set; }
        public bool DarkMode { get; set; }

        // The flyout's favourite button (its template binds it): the star is lit for a favourite, else in the theme's colour.
        public string FavoriteImageSource => Favorite ? "fl_icon_Favorite_Active.png" : DarkMode ? "fl_icon_Favorite_Dark.png" : "fl_icon_Favorite_Light.png";

        // Headshots of up to three highlighted players of the team, beside the league name in the flyout's team cell.
        public string HighlightedPlayer1HeadshotSource { get; set; }
        public string HighlightedPlayer2HeadshotSource { get; set; }
        public string HighlightedPlayer3HeadshotSource { get; set; }
        public bool ShowHighlightedPlayer1 => !string.IsNullOrEmpty(HighlightedPlayer1HeadshotSource);
        public bool ShowHighlightedPlayer2 => !string.IsNullOrEmpty(HighlightedPlayer2HeadshotSource);
        public bool ShowHighlightedPlayer3 => !string.IsNullOrEmpty(HighlightedPlayer3HeadshotSource);

        // The team's waivers icon: active while it has bids waiting for the waiver run.
        public bool WaiversActive { get; set; }
        public string WaiversImageSource => (WaiversActive ? "fl_icon_WaiversActive" : "fl_icon_WaiversInactive") + (DarkMode ? "_Dark.png" : "_Light.png");
    }

    public class GuillotinePrivateLeagueForRollover
    {
        public string LTUID { get; set; }
        public string LeagueName { get; set; }
        public string LeagueCommissionerEmail { get; set; }
        public bool UserWasCommish { get; set; }
    }

    public class SuperChopContest
    {
    }

    public class FullPlayerStatsVM
    {
    }
}
