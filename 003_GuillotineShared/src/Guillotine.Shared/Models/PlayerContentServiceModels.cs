/*
 * Plain data classes that carry a player card with its weekly stats and news, content articles,
 * and two kinds of rankings, filled from the server's replies and bound by the app's views. Only
 * PositionColor computes anything: it maps the card's Position to a colour from the running
 * application's resources. The news item and the ranked player each implement
 * INotifyPropertyChanged for one flag, so a view can show or hide one row's detail section without
 * reloading the list. Their other properties raise no change events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
    // Player card, news, content and rankings models the server returns through GuillotineWebAPIService;
    // members are the ones their users read.

    public class PlayerCardViewModelForMobile
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Position { get; set; }
        public string HeadshotImageUrl { get; set; }
        public string TeamLogoFilename { get; set; }
        public string TeamLogoFilenameLarge { get; set; }
        public string OwnedByFantasyTeamName { get; set; }
        public string PositionRanking { get; set; }
        public decimal YtdAvgFP { get; set; }
        public decimal ProjectedFP { get; set; }
        public string OwnedPercentageFormatted { get; set; }
        /// <summary>
        /// The three lists start empty, so a card whose stats or news were never set reads as empty
        /// lists rather than null.
        /// </summary>
        public List<PlayerStatsForMobile> CurrentSeasonWeeklyStats { get; set; } = new List<PlayerStatsForMobile>();
        public List<PlayerStatsForMobile> PreviousSeasonWeeklyStats { get; set; } = new List<PlayerStatsForMobile>();
        public List<PlayerNewsItemForMobile> News { get; set; } = new List<PlayerNewsItemForMobile>();

        /// <summary>
        /// Looks up a colour by exact, case-sensitive position code: "QB" gives the PositionQB
        /// resource, while "qb", "K" or a null Position fall to Color.Black. The lookup runs on
        /// every read and needs Application.Current to hold those keys in its resources.
        /// </summary>
        public Color PositionColor
        {
            get
            {
                switch (this.Position)
                {
                    case "QB":
                        return (Color)Application.Current.Resources["PositionQB"];
                    case "RB":
                        return (Color)Application.Current.Resources["PositionRB"];
                    case "WR":
                        return (Color)Application.Current.Resources["PositionWR"];
                    case "TE":
                        return (Color)Application.Current.Resources["PositionTE"];
                    default:
                        return Color.Black;
                }
            }
        }
    }

    public class PlayerStatsForMobile
    {
        public int Week { get; set; }
        public decimal FantasyPoints { get; set; }
        public bool ShowValue { get; set; }
    }

    public class PlayerCardStatsForMobile
    {
    }

    public class PlayerNewsItemForMobile : INotifyPropertyChanged
    {
        public string FullName { get; set; }
        public string Report { get; set; }
        public string Insight { get; set; }
        public string ReleaseDateLabel { get; set; }

        bool showDetailsSection;
        public bool ShowDetailsSection
        {
            get { return showDetailsSection; }
            set
            {
                // Only a real change stores the value and notifies, so setting the same value
                // again raises no PropertyChanged and bound views don't redraw.
                if (showDetailsSection != value)
                {
                    showDetailsSection = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name, here
        /// "ShowDetailsSection", so the event names the property without a string literal.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class TortaFenContentArticle
    {
        public string type { get; set; }
        public string title { get; set; }
        public string author { get; set; }
        public string image { get; set; }
        public DateTime timestamp { get; set; }
        public string uri { get; set; }
        public string description { get; set; }
    }

    public class TortaFenPlayerRanking
    {
        public string PlayerID { get; set; }
        public int SiteRanking { get; set; }
        public string fullName { get; set; }
        public string pos { get; set; }
        public string TeamLogoFilename { get; set; }
    }

    public class ValmetecRanksPublishVM
    {
        public string Position { get; set; }
        public int PublishStatus { get; set; }
    }

    public class ValmetecRanksVM
    {
        public string LogosFolderUrl { get; set; }
        public List<ValmetecRankedPlayer> Rankings { get; set; } = new List<ValmetecRankedPlayer>();
    }

    /// <summary>
    /// As with the news item, only ShowNotes notifies; Ranking, Notes and the other values raise no
    /// change event, so later changes to them don't reach a bound view.
    /// </summary>
    public class ValmetecRankedPlayer : INotifyPropertyChanged
    {
        public string PlayerID { get; set; }
        public int Ranking { get; set; }
        public string FirstInitialAndLastName { get; set; }
        public string NFLTeamAndPositionLabel { get; set; }
        public string HeadshotImageUrl { get; set; }
        public string InjuryStatus { get; set; }
        public bool RecentNews { get; set; }
        public string NextOpponent { get; set; }
        public string ValmetecRating { get; set; }
        public decimal ProjectedFantasyPoints { get; set; }
        public string Notes { get; set; }

        bool showNotes;
        public bool ShowNotes
        {
            get { return showNotes; }
            set
            {
                // Same guard as ShowDetailsSection: an unchanged value raises nothing.
                if (showNotes != value)
                {
                    showNotes = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
