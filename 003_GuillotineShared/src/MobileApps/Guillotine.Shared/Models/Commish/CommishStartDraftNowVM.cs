/*
 * Holds two view models for the mobile app: a plain bag of values for the commissioner's
 * start-draft screen, and a bindable row model for one starting lineup slot. The slot model turns
 * its SlotLabel and Player into display text, colors, fonts and grid sizes. It reads colors and
 * styles from the running application's resource dictionary. Three flags, RosterEditInProgress,
 * ShowDetailedStatsSection and CompactMode, are backed by fields. Their setters raise change
 * events for themselves and for the computed properties that read them, so bound rows re-query
 * their layout.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
	/// <summary>
	/// Values only, with no change notification; ManualDraftOrder is the one member computed from
	/// another.
	/// </summary>
	public class CommishStartDraftNowVM
	{
        public bool SiteUserIsCommish { get; set; }
        public bool DraftOrderNotificationSent { get; set; }
        public int DraftStartMode { get; set; }
        public bool CommishHasManuallyStartedDraft { get; set; }
        public bool DraftAutoRandomizeOrderBefore { get; set; }
        /// <summary>
        /// Derived, never stored: always the opposite of DraftAutoRandomizeOrderBefore, so setting
        /// that flag is the only way to change it.
        /// </summary>
        public bool ManualDraftOrder { get { return !DraftAutoRandomizeOrderBefore; } }
        public int DraftCurrentState { get; set; }
        public int NumLeagueTeams { get; set; }
        public bool SlowDraft { get; set; }
        public DateTime DraftStartDate { get; set; }
        public string DraftStartTime { get; set; }
        public string DraftStartTimeLabel { get; set; }
        public bool LeagueFullAndReadyToDraft { get; set; }
        public bool DraftOrderHasBeenManuallySet { get; set; }
        public bool EnableStart { get; set; }
        public string DisabledReason { get; set; }
        public bool ShowSettingsLink { get; set; }
    }

	public class StartingLineupSlotViewModel: INotifyPropertyChanged {
        public string SlotLabel { get; set; }
        /// <summary>
        /// Case-insensitive, so "flex", "Flex" and "FLEX" all show as "FLX"; any other label passes
        /// through unchanged. SlotLabel must be non-null, because ToLower is called on it.
        /// </summary>
        public string SlotLabelForApp { get
            {
                if (this.SlotLabel.ToLower() == "flex")
                {
                    return "FLX";
                } else
                {
                    return this.SlotLabel;
                }
            }
        }
        /// <summary>
        /// Same flex test, but maps to the combined code used in row identifiers: a flex slot
        /// yields "RBWRTE", while a "QB" slot yields "QB".
        /// </summary>
        public string SlotLabelForLineupAction
        {
            get
            {
                if (this.SlotLabel.ToLower() == "flex")
                {
                    return "RBWRTE";
                }
                else
                {
                    return this.SlotLabel;
                }
            }
        }
        public Color SlotPositionColor {
            get {
                // During a roster move, slots that cannot receive the moving player turn black
                // whatever their position. Otherwise the label is matched case-sensitively against
                // resource keys, and an unmatched label also falls back to black.
                if (this.RosterEditInProgress && !this.EligleTargetForCurrentRosterMove)
                {
                    return Color.Black;
                } else
                {
                    switch (this.SlotLabel)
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
                            return (Color.Black);
                    }
                }
            }
        }
        public bool FlexPosition { get; set; }
        /// <summary>
        /// A slot counts as empty when Player.PlayerID is null or empty. This getter and the style,
        /// name and SlotFilled getters below share that test and all dereference Player, so Player
        /// must be set before a binding reads them.
        /// </summary>
        public FontAttributes PlayerNameFontAttributes
        {
            get
            {
                if (string.IsNullOrEmpty(this.Player.PlayerID))
                {
                    return FontAttributes.Italic;
                } else
                {
                    return FontAttributes.Bold;
                }
            }
        }
        public Style PlayerNameStyle
        {
            get
            {
                if (string.IsNullOrEmpty(this.Player.PlayerID))
                {
                    return (Style)Application.Current.Resources["RosterEmpty"];
                } else
                {
                    return (Style)Application.Current.Resources["PlayerCardLink"];
                }
            }
        }
        public string PlayerName { 
            get
            {
                if (string.IsNullOrEmpty(this.Player.PlayerID))
                {
                    return "Empty";
                } else
                {
                    return this.Player.FullName;
                }
            }
        }
        public string PlayerNameInitial
        {
            get
            {
                if (string.IsNullOrEmpty(this.Player.PlayerID))
                {
                    return "Empty";
                }
                else
                {
                    return this.Player.FirstInitialAndLastName;
                }
            }
        }
        public bool SlotFilled { 
            get
            {
                return !string.IsNullOrEmpty(this.Player.PlayerID);
            }
        }
        public RosteredPlayerViewModel Player { get; set; }
        /// <summary>
        /// Identifies the row for lineup actions: with PlayerID "123" in a flex slot the result is
        /// "S:123:RBWRTE", and an empty flex slot gives "OSS:RBWRTE".
        /// </summary>
        public string LineupRowIdentifier
        {
            get
            {
                if (this.SlotFilled)
                {
                    return "S:" + this.Player.PlayerID + ":" + this.SlotLabelForLineupAction;
                }
                else
                {
                    return "OSS:" + this.SlotLabelForLineupAction;
                }
            }
        }
        public bool ShowStartingSlot { get; set; }
        public bool ShowMoveButton { get; set; }
        public bool ShowHereButton { get; set; }
        /// <summary>
        /// Raises events only when the value actually changes, first for itself and then for each
        /// computed property that reads it, so the bound color, summary sizes and standard stats
        /// section all refresh together.
        /// </summary>
        public bool RosterEditInProgress { get { return this.rosterEditInProgress; } set { if(value != this.rosterEditInProgress) { this.rosterEditInProgress = value; NotifyPropertyChanged(); NotifyPropertyChanged("SlotPositionColor"); NotifyPropertyChanged("SlotSummaryViewColumnWidth"); NotifyPropertyChanged("SlotSummaryViewRowHeight"); NotifyPropertyChanged("ShowStandardSummaryStatsSection"); } } }
        /// <summary>
        /// Plain property with no notification: a change here reaches the bindings only when one of
        /// the notifying setters fires afterwards.
        /// </summary>
        public bool EligleTargetForCurrentRosterMove { get; set; }
        public bool SlotLabelEditableState { get; set; }
        public bool SlotLabelIsTargetPlayerState { get; set; }
        public bool SlotLabelIsActionPlayerState { get; set; }
        public bool InelligleForCurrentRosterMoveAction { get; set; }
        /// <summary>
        /// Notifies every layout property that reads this flag; SlotPositionColor is not among them
        /// because it does not depend on it.
        /// </summary>
        public bool ShowDetailedStatsSection { get { return this.showDetailedStatsSection; } set { if(value != this.showDetailedStatsSection) { this.showDetailedStatsSection = value; NotifyPropertyChanged(); NotifyPropertyChanged("SlotSummaryViewColumnWidth"); NotifyPropertyChanged("SlotSummaryViewRowHeight"); NotifyPropertyChanged("SlotDetailViewRowHeight"); NotifyPropertyChanged("ShowStandardSummaryStatsSection"); NotifyPropertyChanged("ShowCompactSummaryStatsSection"); } } }
        public bool CompactMode { get { return this.compactMode; } set { if(value != this.compactMode) { this.compactMode = value; NotifyPropertyChanged(); NotifyPropertyChanged("SlotSummaryViewColumnWidth"); NotifyPropertyChanged("SlotSummaryViewRowHeight"); NotifyPropertyChanged("SlotDetailViewRowHeight"); NotifyPropertyChanged("ShowStandardSummaryStatsSection"); NotifyPropertyChanged("ShowCompactSummaryStatsSection"); } } }
        /// <summary>
        /// Checks run in order. A slot excluded from the current move collapses to 0, and a
        /// detailed view collapses the summary to 0. Otherwise the height is 38 in compact mode or
        /// 88 in normal mode, and each number converts implicitly to an absolute GridLength.
        /// </summary>
        public GridLength SlotSummaryViewRowHeight {
            get
            {
                if(this.RosterEditInProgress && !this.EligleTargetForCurrentRosterMove)
                {
                    return 0;
                }
                if (this.ShowDetailedStatsSection)
                {
                    return 0;
                } else
                {
                    return this.CompactMode ? 38 : 88;
                }
            }
        }
        /// <summary>
        /// Auto lets the detail row size to its content; 0 hides it, the mirror of the summary row.
        /// </summary>
        public GridLength SlotDetailViewRowHeight { 
            get
            {
                if (this.ShowDetailedStatsSection)
                {
                    return GridLength.Auto;
                } else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// The summary column is 0 in detailed view, else 7 compact or 35 normal.
        /// </summary>
        public GridLength SlotSummaryViewColumnWidth
        {
            get
            {
                if (this.ShowDetailedStatsSection)
                {
                    return 0;
                } else
                {
                    return this.CompactMode ? 7 : 35;
                }
            }
        }
        /// <summary>
        /// Of this and ShowCompactSummaryStatsSection at most one is true, and both are false in
        /// detailed view; only the standard section is also hidden for slots excluded from a move.
        /// </summary>
        public bool ShowStandardSummaryStatsSection
        {
            get
            {
                if(this.RosterEditInProgress && !this.EligleTargetForCurrentRosterMove)
                {
                    return false;
                }
                return (!this.ShowDetailedStatsSection && !this.CompactMode);
            }
        }
        public bool ShowCompactSummaryStatsSection
        {
            get
            {
                return (!this.ShowDetailedStatsSection && this.CompactMode);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is passed; with no
        /// subscribers the call does nothing.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private bool showDetailedStatsSection;
        private bool compactMode;
        private bool rosterEditInProgress;
    }
}
