/*
 * Wraps one roster slot's player for lineup, trade, bid-group and stats views, turning raw fields
 * into labels, image file names, theme colors, grid sizes and button states. Most inputs are plain
 * auto-properties that raise nothing, so they must be set before binding or before a notifying
 * setter runs. The notifying setters (DarkMode, RosterEditInProgress, AddedToBidGroup,
 * AddedToTrade, AddedToDropList, BidGroupDropPlayer, ShowDetailedStatsSection, CompactMode and
 * StatsSectionVM) re-announce any computed members that read them. During a roster move,
 * RosterEditInProgress together with EligleTargetForCurrentRosterMove dims ineligible slots with a
 * black position color, a gray tint and a zero summary height. Colors and styles are read from the
 * application resources on every access.
 */
using Xamarin.Forms;
using System;
using System.ComponentModel;

namespace Guillotine.Shared.Models
{
    public class RosteredPlayerViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// darkMode is the public store behind DarkMode; writing it directly skips every change
        /// event.
        /// </summary>
        public bool darkMode { get; set; }
        public bool DarkMode
        {
            get
            {
                return darkMode;
            }
            set
            {
                // Besides itself, the setter refreshes the three colors that depend on the theme;
                // PositionColor and the image file names do not read DarkMode, so they are not
                // re-announced.
                if (value != darkMode)
                {
                    darkMode = value;
                    NotifyPropertyChanged();

                    NotifyPropertyChanged(nameof(this.ProjectedFantasyPointsTextColor));
                    NotifyPropertyChanged(nameof(this.MoveTargetColor));
                    NotifyPropertyChanged(nameof(this.HealthStatusDescriptionColor));
                }
            }
        }
        public int TeamID { get; set; }
        public string TeamName { get; set; }

        public string PlayerID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Position { get; set; }
        public Color PositionColor
        {
            get
            {
                // During a roster move, a slot that cannot take the moving player turns black
                // whatever its position. Otherwise the position code maps to a resource color, and
                // "FLEX" has a color of its own.
                if (RosterEditInProgress && !EligleTargetForCurrentRosterMove) return Color.Black;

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
                    case "PK":
                        return (Color)Application.Current.Resources["PositionPK"];
                    case "DF":
                        return (Color)Application.Current.Resources["PositionDF"];
                    case "FLEX":
                        return (Color)Application.Current.Resources["PositionFLEX"];
                    default:
                        return Color.Black;
                }
            }
        }

        public Color MoveTargetColor
        {
            get
            {
                // There are three cases: with no move in progress the result is Transparent, an
                // eligible target gets the theme's background color, and an ineligible slot gets
                // the theme's gray.
                if (RosterEditInProgress)
                {
                    if (this.EligleTargetForCurrentRosterMove)
                    {
                        if (!this.DarkMode)
                        {
                            return (Color)Application.Current.Resources["BackgroundColorLight"];
                        }
                        else
                        {
                            return (Color)Application.Current.Resources["BackgroundColorDark"];
                        }
                    }
                    else
                    {
                        if (!this.DarkMode)
                        {
                            return (Color)Application.Current.Resources["SystemGray2Light"];
                        }
                        else
                        {
                            return (Color)Application.Current.Resources["SystemGray2Dark"];
                        }
                    }
                }
                else
                {
                    return Color.Transparent;
                }
            }
        }
        public string NFLTeam { get; set; }
        public string NFLTeamAndPositionLabel => $"{this.NFLTeam.Trim()} - {this.Position.Trim()}";
        public string NFLTeamLogoSourceFilename
        {
            get
            {
                // A null or empty team falls back to logo_NFL.png; " KC" gives "logo_KC.png" after
                // trimming.
                string result = $"logo_NFL.png";
                if (!string.IsNullOrEmpty(this.NFLTeam))
                {
                    result = $"logo_{this.NFLTeam.Trim()}.png";
                }
                return result;
            }
        }
        public int RosterStatus { get; set; }

        public string StartingPositionCategory { get; set; }
        public string StartingPositionCategoryFormatted
        {
            get
            {
                // Only the exact category "RBWRTE" is renamed, to "FLEX"; anything else, null
                // included, passes through unchanged.
                if (this.StartingPositionCategory == "RBWRTE")
                {
                    return "FLEX";
                }
                else
                {
                    return this.StartingPositionCategory;
                }
            }
        }
        public string NextGameOpponent { get; set; }
        public string NextGameKickoff { get; set; }

        public bool HomeGame
        {
            get
            {
                // A leading "@" marks an away opponent, so "@DAL" gives false and "DAL" gives
                // true. A null or empty opponent also gives false, so HomeAwayIndicator shows "@"
                // in that case as well.
                if (string.IsNullOrEmpty(this.NextGameOpponent))
                {
                    return false;
                }
                else
                {
                    return this.NextGameOpponent.Substring(0, 1) != "@";
                }
            }
        }

        public string HomeAwayIndicator
        {
            get
            {
                if (this.HomeGame == false)
                {
                    return "@";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string OpponentNFLTeamLogoSourceFilename
        {
            get
            {
                // With no opponent a placeholder image is used. Otherwise an away entry loses its
                // first character, so "@DAL" and "DAL" both give "logo_DAL.png".
                if (string.IsNullOrEmpty(this.NextGameOpponent))
                {
                    return "anonymous3.png";
                }

                string opponentNFLTeam = this.NextGameOpponent;
                if (this.HomeGame == false)
                {
                    opponentNFLTeam = opponentNFLTeam.Substring(1);
                }
                return $"logo_{opponentNFLTeam.Trim()}.png";
            }
        }

        public decimal ADP { get; set; }
        public decimal ProjectedFantasyPoints { get; set; }
        public decimal LiveFantasyPoints { get; set; }
        /// <summary>
        /// Zero projected points show as "-" rather than "0.00"; 12.3 gives "12.30".
        /// </summary>
        public string ProjectedFantasyPointsLabel => ProjectedFantasyPoints == decimal.Zero ? "-" : ProjectedFantasyPoints.ToString("F2");
        public Color ProjectedFantasyPointsTextColor
        {
            get
            {
                // A zero projection uses the theme's red, matching the "-" label, and a nonzero
                // one uses normal text color. ProjectedFantasyPoints raises no event, so this
                // color refreshes only when DarkMode changes.
                if (this.DarkMode)
                {
                    if (this.ProjectedFantasyPoints != decimal.Zero)
                    {
                        return (Color)Application.Current.Resources["TextColorDark"];
                    }
                    else
                    {
                        return (Color)Application.Current.Resources["SystemRedDark"];
                    }
                }
                else
                {
                    if (this.ProjectedFantasyPoints != decimal.Zero)
                    {
                        return (Color)Application.Current.Resources["TextColorLight"];
                    }
                    else
                    {
                        return (Color)Application.Current.Resources["SystemRedLight"];
                    }
                }
            }
        }
        public bool Locked { get; set; }

        public string SportsDataForeignKey { get; set; }
        public int ByeWeek { get; set; }
        public bool OnBye { get; set; }
        public bool RecentNews { get; set; }
        public string PlayerNewsImageSource
        {
            get
            {
                if (this.RecentNews) { return "fl_icon_NewsBlue_Light.png"; }
                else { return "fl_icon_News_Light.png"; }
            }
        }
        public string InjuryStatus { get; set; }
        public string InjuryStatusDescription { get; set; }
        public string HealthStatusImageSourceFilename
        {
            get
            {
                // The status is upper-cased first, so "o" and "O" match alike. "O" and "IR" share
                // the red icon, "Q" and "D" share the purple one, and empty or unknown codes get
                // gray.
                if (string.IsNullOrEmpty(this.InjuryStatus))
                {
                    return "fl_icon_HealthGray_Light.png";
                }
                else
                {
                    switch (this.InjuryStatus.ToUpper())
                    {
                        case "O":
                        case "IR":
                            return "fl_icon_HealthRed_Light.png";
                        case "Q":
                        case "D":
                            return "fl_icon_HealthPurple_Light";
                        default:
                            return "fl_icon_HealthGray_Light.png";
                    }
                }
            }
        }
        public Color HealthStatusDescriptionColor
        {
            get
            {
                // Uses the same status groups as the health icon, each with a light and a dark
                // color chosen by DarkMode; no status counts as gray.
                if (string.IsNullOrEmpty(this.InjuryStatus))
                {
                    if (!this.DarkMode)
                    {
                        return (Color)Application.Current.Resources["SystemGrayLight"];
                    }
                    else
                    {
                        return (Color)Application.Current.Resources["SystemGrayDark"];
                    }
                }
                else
                {
                    switch (this.InjuryStatus.ToUpper())
                    {
                        case "O":
                        case "IR":
                            {
                                if (!this.DarkMode)
                                {
                                    return (Color)Application.Current.Resources["SystemRedLight"];
                                }
                                else
                                {
                                    return (Color)Application.Current.Resources["SystemRedDark"];
                                }
                            }
                        case "Q":
                        case "D":
                            {
                                if (!this.DarkMode)
                                {
                                    return (Color)Application.Current.Resources["SystemPurpleLight"];
                                }
                                else
                                {
                                    return (Color)Application.Current.Resources["SystemPurpleDark"];
                                }
                            }
                        default:
                            {
                                if (!this.DarkMode)
                                {
                                    return (Color)Application.Current.Resources["SystemGrayLight"];
                                }
                                else
                                {
                                    return (Color)Application.Current.Resources["SystemGrayDark"];
                                }
                            }
                    }
                }
            }
        }
        public string HealthStatusDescription
        {
            get
            {
                // The text follows the same groups: "O" with description "Knee" gives "Out (Knee)"
                // and with no description just "Out"; "Q" and "D" both read "Questionable";
                // anything else is "Healthy".
                if (string.IsNullOrEmpty(this.InjuryStatus))
                {
                    return "Healthy";
                }
                else
                {
                    switch (this.InjuryStatus.ToUpper())
                    {
                        case "O":
                        case "IR":
                            {
                                if (!string.IsNullOrEmpty(this.InjuryStatusDescription))
                                {
                                    return $"Out ({this.InjuryStatusDescription})";
                                }
                                else
                                {
                                    return "Out";
                                }
                            }
                        case "Q":
                        case "D":
                            {
                                return "Questionable";
                            }
                        default:
                            {
                                return "Healthy";
                            }
                    }
                }
            }
        }
        public int PositionRank { get; set; }
        public int OpponentPositionRank { get; set; }
        public decimal OpponentDvP { get; set; }
        public decimal StartingPercentage { get; set; }
        public decimal OwnedPercentage { get; set; }
        /// <summary>
        /// OwnedPercentage is on a 0–100 scale, while the "P" format multiplies by 100, hence the
        /// division: 45.5 becomes 0.455 and prints as 45.5 percent with one decimal, with the
        /// symbol placed by the current culture.
        /// </summary>
        public string OwnedPercentageFormatted => (this.OwnedPercentage / 100).ToString("P1");
        public decimal AvgFP { get; set; }
        public decimal LastWeekFP { get; set; }

        public decimal WeekPoints { get; set; }

        public string HeadshotFileNameAndExtension { get; set; }
        public bool DroppedDuringFCFSThisWeek { get; set; } = false;
        public string DisplayedFantasyPointsLabel
        {
            get
            {
                // Locked switches both the caption and the number from projected to live points.
                if (this.Locked) { return "LIVE"; }
                else { return "PROJ"; }
            }
        }
        public string DisplayedFantasyPoints
        {
            get
            {
                // Live points always print with two decimals, so 0 shows as "0.00"; unlocked slots
                // reuse the "-" rule for zero projections.
                if (this.Locked)
                {
                    return this.LiveFantasyPoints.ToString("F2");
                }
                else
                {
                    if (ProjectedFantasyPoints == decimal.Zero)
                    {
                        return "-";
                    }
                    else
                    {
                        return ProjectedFantasyPoints.ToString("F2");
                    }
                }
            }
        }

        public string LineupActions { get; set; }
        public string FirstInitialAndLastName
        {
            get
            {
                // A null or empty first name gives the last name alone, avoiding Substring on an
                // empty string; otherwise "Pat" and "Lane" give "P. Lane".
                if (string.IsNullOrEmpty(this.FirstName))
                {
                    return this.LastName;
                }
                else
                {
                    return $"{this.FirstName.Substring(0, 1)}. {this.LastName}";
                }
            }
        }

        public string FullName
        {
            get
            {
                // The slot counts as empty whenever PlayerID is null or empty, whatever the name
                // fields hold.
                if (!string.IsNullOrEmpty(this.PlayerID))
                {
                    return $"{this.FirstName} {this.LastName}";
                }
                else
                {
                    return "Empty";
                }
            }
        }

        public string MoveButtonLabel { get; set; } = "MOVE";

        public string HeadshotImageUrl
        {
            get
            {
                // With no headshot file a local logo file name is returned instead of a URL, so
                // the bound image source has to accept both forms.
                if (string.IsNullOrEmpty(this.HeadshotFileNameAndExtension))
                {
                    return $"logo_NFL.png";
                }
                else
                {
                    return $"https://fantasy-media.example/images/Players/{this.HeadshotFileNameAndExtension.Trim()}";
                }
            }
        }
        public double HeadshotImageOpacity
        {
            get
            {
                if (string.IsNullOrEmpty(this.HeadshotFileNameAndExtension))
                {
                    return 1.0;
                }
                else
                {
                    return 1.0;
                }
            }
        }

        /// <summary>
        /// WeekPoints 14.5 gives "14.50 pts".
        /// </summary>
        public string PointsWithText => $"{this.WeekPoints.ToString("F2")} pts";

        public bool ShowMoveButton { get; set; }

        public bool ShowHereButton { get; set; }

        bool rosterEditInProgress = false;
        public bool RosterEditInProgress
        {
            get
            {
                return rosterEditInProgress;
            }
            set
            {
                // Refreshes every member gated on the move state. EligleTargetForCurrentRosterMove
                // raises nothing itself, so set it on each slot before this flag changes; that way
                // the colors, heights and summary visibility are recomputed with the right
                // eligibility.
                if (value != rosterEditInProgress)
                {
                    this.rosterEditInProgress = value;
                    NotifyPropertyChanged();

                    NotifyPropertyChanged(nameof(this.PositionColor));
                    NotifyPropertyChanged(nameof(this.MoveTargetColor));
                    NotifyPropertyChanged(nameof(this.SlotSummaryViewColumnWidth));
                    NotifyPropertyChanged(nameof(this.SlotSummaryViewRowHeight));
                    NotifyPropertyChanged(nameof(this.ShowStandardSummaryStatsSection));
                }
            }
        }

        /// <summary>
        /// Read by PositionColor, MoveTargetColor, SlotSummaryViewRowHeight and
        /// ShowStandardSummaryStatsSection; views see a change only through RosterEditInProgress's
        /// notifications.
        /// </summary>
        public bool EligleTargetForCurrentRosterMove { get; set; }

        public bool PlayerEditableState { get; set; }
        public bool PlayerIsTargetPlayerState { get; set; }
        public bool PlayerIsActionPlayerState { get; set; }

        /// <summary>
        /// Prefixes "B:" to PlayerID, so a null PlayerID gives just "B:".
        /// </summary>
        public string LineupRowIdentifier => "B:" + PlayerID;

        bool addedToBidGroup = false;

        public bool AddedToBidGroup
        {
            get
            {
                return addedToBidGroup;
            }
            set
            {
                // Turning the bid-group flag on hides the drop button; ShowDropButton is
                // re-announced because it only reads this flag.
                if (value != addedToBidGroup)
                {
                    this.addedToBidGroup = value;
                    NotifyPropertyChanged();

                    NotifyPropertyChanged(nameof(this.ShowDropButton));
                }
            }
        }
        public bool ShowDropButton
        {
            get
            {
                return !AddedToBidGroup;
            }
        }

        public bool CanBeAddedToTradeDropList { get; set; }
        bool addedToTrade = false;

        public bool AddedToTrade
        {
            get
            {
                return addedToTrade;
            }
            set
            {
                // Re-announces the label, the style and NotAddedToTrade, which all derive from
                // this flag. Not added gives "ADD" with the plain move style, and added gives
                // "REMOVE" with the active style.
                if (value != addedToTrade)
                {
                    this.addedToTrade = value;
                    NotifyPropertyChanged();

                    NotifyPropertyChanged(nameof(this.AddPlayerToTradeOfferButtonLabel));
                    NotifyPropertyChanged(nameof(this.AddPlayerToTradeOfferButtonStyle));
                    NotifyPropertyChanged(nameof(this.NotAddedToTrade));
                }
            }
        }

        public bool NotAddedToTrade
        {
            get
            {
                return !this.AddedToTrade;
            }
        }

        bool addedToDropList = false;

        public bool AddedToDropList
        {
            get
            {
                return addedToDropList;
            }
            set
            {
                // Same pattern for the drop list, with "DROP" and "REMOVE" as the labels.
                if (value != addedToDropList)
                {
                    this.addedToDropList = value;
                    NotifyPropertyChanged();

                    NotifyPropertyChanged(nameof(this.AddPlayerToTradeOfferDropListButtonLabel));
                    NotifyPropertyChanged(nameof(this.AddPlayerToTradeOfferDropListButtonStyle));
                    NotifyPropertyChanged(nameof(this.NotAddedToDropList));
                }
            }
        }

        public bool NotAddedToDropList
        {
            get
            {
                // True only when the player may join the list and has not;
                // CanBeAddedToTradeDropList raises no event, so it must be set before binding.
                return ((this.CanBeAddedToTradeDropList) && (!this.AddedToDropList));
            }
        }

        public string AddPlayerToTradeOfferButtonLabel
        {
            get
            {
                if (!this.AddedToTrade)
                {
                    return "ADD";
                }
                else
                {
                    return "REMOVE";
                }
            }
        }

        public Style AddPlayerToTradeOfferButtonStyle
        {
            get
            {
                if (this.AddedToTrade)
                {
                    // Styles are resolved through 'as', so a resource that is not a Style yields
                    // null.
                    return Application.Current.Resources["SetLineupMoveButtonActive"] as Style;
                }
                else
                {
                    return Application.Current.Resources["SetLineupMoveButton"] as Style;
                }
            }
        }

        public string AddPlayerToTradeOfferDropListButtonLabel
        {
            get
            {
                if (!this.AddedToDropList)
                {
                    return "DROP";
                }
                else
                {
                    return "REMOVE";
                }
            }
        }

        public Style AddPlayerToTradeOfferDropListButtonStyle
        {
            get
            {
                if (this.AddedToDropList)
                {
                    return Application.Current.Resources["SetLineupMoveButtonActive"] as Style;
                }
                else
                {
                    return Application.Current.Resources["SetLineupMoveButton"] as Style;
                }
            }
        }

        bool bidGroupDropPlayer = false;

        public bool BidGroupDropPlayer
        {
            get
            {
                return bidGroupDropPlayer;
            }
            set
            {
                if (value != bidGroupDropPlayer)
                {
                    this.bidGroupDropPlayer = value;
                    NotifyPropertyChanged();

                    NotifyPropertyChanged(nameof(this.NotBidGroupDropPlayer));
                }
            }
        }
        public bool NotBidGroupDropPlayer
        {
            get
            {
                return !this.BidGroupDropPlayer;
            }
        }

        public int AddOrder { get; set; }
        public bool CanBeDropped
        {
            get
            {
                // Dropping is blocked in two cases: a locked player with RosterStatus 1, or a
                // player already dropped during FCFS this week. A locked player with any other
                // status, or an unlocked one with status 1, can still be dropped.
                if ((this.RosterStatus == 1 /* Roster */ &&
                    this.Locked == true)
                    || this.DroppedDuringFCFSThisWeek)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public bool InelligleForCurrentRosterMoveAction { get; set; }

        public void FillPlayerDetails(RosteredPlayerViewModel rp)
        {
            // Copies only display and stats fields, leaving PlayerID, injury, lock and roster
            // fields untouched. No events are raised, so views already bound to this object do not
            // refresh from this call, and a null rp throws on the first access.
            this.FirstName = rp.FirstName;
            this.LastName = rp.LastName;
            this.Position = rp.Position;
            this.NFLTeam = rp.NFLTeam;
            this.HeadshotFileNameAndExtension = rp.HeadshotFileNameAndExtension;
            this.LastWeekFP = rp.LastWeekFP;
            this.AvgFP = rp.AvgFP;
            this.ProjectedFantasyPoints = rp.ProjectedFantasyPoints;
            this.NextGameOpponent = rp.NextGameOpponent;
        }

        bool showDetailedStatsSection = false;

        public bool ShowDetailedStatsSection
        {
            get
            {
                return showDetailedStatsSection;
            }
            set
            {
                // The detail and compact flags both feed the slot sizes and the choice of summary
                // section, so each re-announces the same five members.
                if (value != showDetailedStatsSection)
                {
                    this.showDetailedStatsSection = value;
                    NotifyPropertyChanged();

                    NotifyPropertyChanged(nameof(this.SlotSummaryViewColumnWidth));
                    NotifyPropertyChanged(nameof(this.SlotSummaryViewRowHeight));
                    NotifyPropertyChanged(nameof(this.SlotDetailViewRowHeight));
                    NotifyPropertyChanged(nameof(this.ShowStandardSummaryStatsSection));
                    NotifyPropertyChanged(nameof(this.ShowCompactSummaryStatsSection));
                }
            }
        }

        bool compactMode = false;

        public bool CompactMode
        {
            get
            {
                return compactMode;
            }
            set
            {
                if (value != compactMode)
                {
                    this.compactMode = value;
                    NotifyPropertyChanged();

                    NotifyPropertyChanged(nameof(this.SlotSummaryViewColumnWidth));
                    NotifyPropertyChanged(nameof(this.SlotSummaryViewRowHeight));
                    NotifyPropertyChanged(nameof(this.SlotDetailViewRowHeight));
                    NotifyPropertyChanged(nameof(this.ShowStandardSummaryStatsSection));
                    NotifyPropertyChanged(nameof(this.ShowCompactSummaryStatsSection));
                }
            }
        }

        public GridLength SlotSummaryViewRowHeight
        {
            get
            {
                // The checks run in order: move dimming, then the detail view, then compact mode.
                // An ineligible slot during a move gets 0, an open detail view 0, compact mode 38,
                // otherwise 88; the ints convert implicitly to absolute GridLength values.
                if (RosterEditInProgress && !EligleTargetForCurrentRosterMove) return 0;

                return ShowDetailedStatsSection ? 0 : (CompactMode ? 38 : 88);
            }
        }

        public GridLength SlotDetailViewRowHeight
        {
            get
            {
                // Auto lets the detail row size to its content while open; 0 collapses it.
                return ShowDetailedStatsSection ? GridLength.Auto : 0;
            }
        }

        public GridLength SlotSummaryViewColumnWidth
        {
            get
            {
                // Follows the same detail-then-compact order without the move check: 0 while the
                // detail view is open, 7 in compact mode, otherwise 35.
                return this.ShowDetailedStatsSection ? 0 : (CompactMode ? 7 : 35);
            }
        }

        public bool ShowStandardSummaryStatsSection
        {
            get
            {
                // The standard and compact summaries exclude each other: standard needs neither
                // detail nor compact, and compact needs compact without detail. Only the standard
                // summary is also hidden for ineligible slots during a move.
                if (RosterEditInProgress && !EligleTargetForCurrentRosterMove) return false;
                return ShowDetailedStatsSection == false && CompactMode == false;
            }
        }

        public bool ShowCompactSummaryStatsSection
        {
            get
            {
                return ShowDetailedStatsSection == false && CompactMode == true;
            }
        }

        FullPlayerStatsVM statsSectionVM = null;
        public FullPlayerStatsVM StatsSectionVM
        {
            get
            {
                return statsSectionVM;
            }
            set
            {
                // Only a different value raises the event; no computed member reads this one.
                if (value != this.statsSectionVM)
                {
                    this.statsSectionVM = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string StatsGroup1Header
        {
            get
            {
                // The headers form two groups of three chosen by position. QB shows Passing
                // YDS/TD/INT then Rushing ATT/YDS/TD, and RB shows Rushing ATT/YDS/TD then
                // Receiving REC/YDS/TD. Every other position, null included, shows Receiving
                // REC/YDS/TD then Rushing ATT/YDS/TD.
                switch (Position)
                {
                    case "QB":
                        return "Passing";
                    case "RB":
                        return "Rushing";
                    default:
                        return "Receiving";
                }
            }
        }
        public string StatsColumn1Header
        {
            get
            {
                switch (Position)
                {
                    case "QB":
                        return "YDS";
                    case "RB":
                        return "ATT";
                    default:
                        return "REC";
                }
            }
        }
        public string StatsColumn2Header
        {
            get
            {
                if (Position == "QB")
                    return "TD";
                return "YDS";
            }
        }
        public string StatsColumn3Header
        {
            get
            {
                if (Position == "QB")
                    return "INT";
                return "TD";
            }
        }
        public string StatsGroup2Header
        {
            get
            {
                if (Position == "RB")
                    return "Receiving";
                return "Rushing";
            }
        }
        public string StatsColumn4Header
        {
            get
            {
                if (Position == "RB")
                    return "REC";
                return "ATT";
            }
        }
        public string StatsColumn5Header
        {
            get
            {
                if (Position == "RB")
                    return "YDS";
                return "YDS";
            }
        }
        public string StatsColumn6Header
        {
            get
            {
                if (Position == "RB")
                    return "TD";
                return "TD";
            }
        }

        public int OverallPick { get; set; }
        public int DraftedRound { get; set; }
        public int DraftedRoundPick { get; set; }
        public string DraftedAtPick { get; set; }
        public string DraftedAtPickLabel
        {
            get
            {
                // Round 0 yields an empty label; otherwise round and pick join with a period, so
                // round 2, pick 11 gives "2.11".
                if (this.DraftedRound == 0) { return string.Empty; }
                else { return $"{this.DraftedRound.ToString()}.{this.DraftedRoundPick.ToString()}"; }
            }
        }

        #region INPC
        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
        {
            // With no argument, CallerMemberName supplies the calling setter's name; the explicit
            // nameof calls announce the derived members.
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
