/*
 * Models a trade between an offering team and another team: the players and FAAB dollars each side
 * gives up, plus players to drop. The string constructor parses a colon-delimited record, and
 * TradeOfferSerialized writes the same layout back. The properties joined with ";" give player-ID
 * lists for saving. ViewingTeamID decides which side counts as the user's; the viewer-relative
 * properties and button flags flip on it, so it must be set before they are read. Only the two
 * FAAB-added flags raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Guillotine.Shared.Models
{
    public class TradeOffer : INotifyPropertyChanged
    {
        public int TradeOfferID { get; set; }
        public DateTime DateSent { get; set; }
        public DateTime ExpiryDate { get; set; }
        public string DateSentLabel { get; set; }
        public string ExpiryDateLabel { get; set; }
        public int OfferingTeamID { get; set; }
        public string OfferingTeamName { get; set; }
        public int OtherTeamID { get; set; }
        public string OtherTeamName { get; set; }

        /// <summary>
        /// Flags that a side has put FAAB dollars into the offer; the setters notify only on a real
        /// change, and CallerMemberName supplies the property name.
        /// </summary>
        private bool offeringTeamAddedFAABDollarsToTrade;
        public bool OfferingTeamAddedFAABDollarsToTrade
        {
            get { return offeringTeamAddedFAABDollarsToTrade; }
            set
            {
                if (value != offeringTeamAddedFAABDollarsToTrade)
                {
                    offeringTeamAddedFAABDollarsToTrade = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool otherTeamAddedFAABDollarsToTrade;
        public bool OtherTeamAddedFAABDollarsToTrade
        {
            get { return otherTeamAddedFAABDollarsToTrade; }
            set
            {
                if (value != otherTeamAddedFAABDollarsToTrade)
                {
                    otherTeamAddedFAABDollarsToTrade = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// These two flags are plain properties; serialization and Validate read the
        /// AddedFAABDollarsToTrade flags instead.
        /// </summary>
        public bool OfferingTeamTradingAwayFAABDollars { get; set; }
        public bool OtherTeamTradingAwayFAABDollars { get; set; }
        /// <summary>
        /// The show flags depend only on the dollar amounts, not on the added flags, so an amount
        /// above zero shows even while its added flag is false.
        /// </summary>
        public bool ShowFAABDollarsByOfferingTeam => FAABDollarsTradedAwayByOfferingTeam > 0;
        public bool ShowFAABDollarsByOtherTeam => FAABDollarsTradedAwayByOtherTeam > 0;
        public int FAABDollarsTradedAwayByOfferingTeam { get; set; }
        public int FAABDollarsTradedAwayByOtherTeam { get; set; }
        /// <summary>
        /// The three player lists are null after the parameterless constructor, and the other two
        /// constructors create them empty. Every serializer and PlayersInTrade enumerates them, so
        /// they must be assigned before those are read.
        /// </summary>
        public List<RosteredPlayerViewModel> PlayersTradedAwayByOfferingTeam { get; set; }
        public List<RosteredPlayerViewModel> PlayersTradedAwayByOtherTeam { get; set; }
        public List<RosteredPlayerViewModel> DropPlayers { get; set; }
        /// <summary>
        /// Returns a new list on each read, the offering team's players followed by the other
        /// team's; drop players are not included.
        /// </summary>
        public List<RosteredPlayerViewModel> PlayersInTrade
        {
            get
            {
                List<RosteredPlayerViewModel> list = new List<RosteredPlayerViewModel>();
                list.AddRange(PlayersTradedAwayByOfferingTeam);
                list.AddRange(PlayersTradedAwayByOtherTeam);
                return list;
            }
        }
        /// <summary>
        /// Writes eight colon-separated fields: offer ID, offering team ID, other team ID, offering
        /// team dollars, offering team players joined by "|", other team dollars, other team
        /// players, drop players. A dollar field is written as "0" whenever its added flag is
        /// false, whatever the amount. Example: ID 5, teams 10 and 20, the offering side added 15
        /// dollars and gives p1 and p2, the other side gives p3 with no dollars, no drops:
        /// "5:10:20:15:p1|p2:0:p3:". The string constructor reads this layout back.
        /// </summary>
        public string TradeOfferSerialized
        {
            get
            {
                string returnValue = string.Empty;
                returnValue = TradeOfferID.ToString() +
                            ":" +
                            OfferingTeamID.ToString() +
                            ":" +
                            OtherTeamID.ToString() +
                            ":";
                returnValue += OfferingTeamAddedFAABDollarsToTrade ? FAABDollarsTradedAwayByOfferingTeam.ToString() : "0";
                returnValue += ":";
                // The counter puts "|" between IDs but not after the last one; an empty list
                // writes nothing and leaves the field empty.
                int i = 1;
                foreach (RosteredPlayerViewModel rp in PlayersTradedAwayByOfferingTeam)
                {
                    returnValue += rp.PlayerID;
                    if (i != PlayersTradedAwayByOfferingTeam.Count)
                        returnValue += "|";
                    i++;
                }
                returnValue += ":";
                returnValue += OtherTeamAddedFAABDollarsToTrade ? FAABDollarsTradedAwayByOtherTeam.ToString() : "0";
                returnValue += ":";
                i = 1;
                foreach (RosteredPlayerViewModel rp in PlayersTradedAwayByOtherTeam)
                {
                    returnValue += rp.PlayerID;
                    if (i != PlayersTradedAwayByOtherTeam.Count)
                        returnValue += "|";
                    i++;
                }
                returnValue += ":";
                i = 1;
                foreach (RosteredPlayerViewModel rp in DropPlayers)
                {
                    returnValue += rp.PlayerID;
                    if (i != DropPlayers.Count)
                        returnValue += "|";
                    i++;
                }
                return returnValue;
            }
        }
        /// <summary>
        /// Same layout as TradeOfferSerialized with the drop field always empty, e.g.
        /// "5:10:20:15:p1|p2:0:p3:". The trailing colon keeps eight fields, so parsing it yields no
        /// drop players.
        /// </summary>
        public string TradeOfferSerializedWithoutDrops
        {
            get
            {
                string returnValue = string.Empty;
                returnValue = TradeOfferID.ToString() +
                            ":" +
                            OfferingTeamID.ToString() +
                            ":" +
                            OtherTeamID.ToString() +
                            ":";
                returnValue += OfferingTeamAddedFAABDollarsToTrade ? FAABDollarsTradedAwayByOfferingTeam.ToString() : "0";
                returnValue += ":";
                int i = 1;
                foreach (RosteredPlayerViewModel rp in PlayersTradedAwayByOfferingTeam)
                {
                    returnValue += rp.PlayerID;
                    if (i != PlayersTradedAwayByOfferingTeam.Count)
                        returnValue += "|";
                    i++;
                }
                returnValue += ":";
                returnValue += OtherTeamAddedFAABDollarsToTrade ? FAABDollarsTradedAwayByOtherTeam.ToString() : "0";
                returnValue += ":";
                i = 1;
                foreach (RosteredPlayerViewModel rp in PlayersTradedAwayByOtherTeam)
                {
                    returnValue += rp.PlayerID;
                    if (i != PlayersTradedAwayByOtherTeam.Count)
                        returnValue += "|";
                    i++;
                }
                returnValue += ":";
                
                return returnValue;
            }
        }
        /// <summary>
        /// Joins the offering team's player IDs with ";" rather than the "|" of the colon record,
        /// e.g. "p1;p2"; an empty list gives an empty string.
        /// </summary>
        public string OfferedPlayersSerializedForSaving
        {
            get
            {
                int i = 1;
                string returnValue = string.Empty;
                foreach (RosteredPlayerViewModel p in this.PlayersTradedAwayByOfferingTeam)
                {
                    returnValue += p.PlayerID;
                    if (i != PlayersTradedAwayByOfferingTeam.Count)
                        returnValue += ";";
                    i++;
                }
                return returnValue;
            }
        }
        /// <summary>
        /// Same ";" join for the other team's players.
        /// </summary>
        public string RequestedPlayersSerializedForSaving
        {
            get
            {
                int i = 1;
                string returnValue = string.Empty;
                foreach (RosteredPlayerViewModel p in this.PlayersTradedAwayByOtherTeam)
                {
                    returnValue += p.PlayerID;
                    if (i != PlayersTradedAwayByOtherTeam.Count)
                        returnValue += ";";
                    i++;
                }
                return returnValue;
            }
        }
        /// <summary>
        /// Same ";" join for the drop players; DropListSerialized produces the identical string.
        /// </summary>
        public string DropPlayersSerializedForSaving
        {
            get
            {
                int i = 1;
                string returnValue = string.Empty;
                foreach (RosteredPlayerViewModel p in this.DropPlayers)
                {
                    returnValue += p.PlayerID;
                    if (i != DropPlayers.Count)
                        returnValue += ";";
                    i++;
                }
                return returnValue;
            }
        }
        /// <summary>
        /// The team whose user is viewing the offer. Its setter raises no change notification, so
        /// views bound to the viewer-relative properties do not refresh by themselves when it
        /// changes.
        /// </summary>
        int viewingTeamID;
        public int ViewingTeamID
        {
            get => viewingTeamID;
            set
            {
                viewingTeamID = value;
            }
        }
        /// <summary>
        /// True when the viewer is the offering team; every user's-team property and the button
        /// flags branch on it. With ViewingTeamID left at 0, it is true only if OfferingTeamID is
        /// also 0.
        /// </summary>
        public bool ViewingTeamOfferedTrade => OfferingTeamID == ViewingTeamID;
        public string TradeOfferingTeamLabel
        {
            get
            {
                return ViewingTeamOfferedTrade ? "Trade Offered To: " : "Trade Offered By: ";
            }
        }
        /// <summary>
        /// The counterpart from the viewer's side: the other team when the viewer made the offer,
        /// otherwise the offering team.
        /// </summary>
        public int OtherTeamInTradeID => ViewingTeamOfferedTrade ? OtherTeamID : OfferingTeamID;
        public string OtherTeamInTradeLabel => ViewingTeamOfferedTrade ? OtherTeamName : OfferingTeamName;
        /// <summary>
        /// Joins the FirstInitialAndLastName values of all drop players with ", ", whichever team
        /// they belong to; empty when there are none.
        /// </summary>
        public string DropListLabel
        {
            get
            {
                string returnValue = string.Empty;
                foreach (RosteredPlayerViewModel rp in DropPlayers)
                {
                    if (returnValue.Length > 0)
                        returnValue += ", ";
                    returnValue += rp.FirstInitialAndLastName;
                }
                return returnValue;
            }
        }
        /// <summary>
        /// True only when at least one drop player's TeamID equals the viewer's team, so a drop
        /// list that affects only the other side stays hidden.
        /// </summary>
        public bool ShowDropList => DropPlayers.FindAll(dp => dp.TeamID == ViewingTeamID).Count > 0;

        /// <summary>
        /// These viewer-relative properties swap sides on ViewingTeamOfferedTrade: what the viewer
        /// receives is what the opposite side gives away, e.g. if the viewer offered, received
        /// dollars are FAABDollarsTradedAwayByOtherTeam. The list properties return the underlying
        /// lists, not copies.
        /// </summary>
        public int FAABDollarsReceivedByUsersTeam => ViewingTeamOfferedTrade ? FAABDollarsTradedAwayByOtherTeam : FAABDollarsTradedAwayByOfferingTeam;
        public List<RosteredPlayerViewModel> PlayersReceivedByUsersTeam => ViewingTeamOfferedTrade ? PlayersTradedAwayByOtherTeam : PlayersTradedAwayByOfferingTeam;
        public int FAABDollarsOfferedByUsersTeam => ViewingTeamOfferedTrade ? FAABDollarsTradedAwayByOfferingTeam : FAABDollarsTradedAwayByOtherTeam;
        public List<RosteredPlayerViewModel> PlayersOfferedByUsersTeam => ViewingTeamOfferedTrade ? PlayersTradedAwayByOfferingTeam : PlayersTradedAwayByOtherTeam;
        /// <summary>
        /// The serialized forms follow the same swap, using the strings joined with ";".
        /// </summary>
        public string PlayersOfferedByUsersTeamSerialized => ViewingTeamOfferedTrade ? OfferedPlayersSerializedForSaving : RequestedPlayersSerializedForSaving;        
        public string PlayersReceivedByUsersTeamSerialized => ViewingTeamOfferedTrade ? RequestedPlayersSerializedForSaving : OfferedPlayersSerializedForSaving;
        
        public string DropListSerialized
        {
            get
            {
                int i = 1;
                string returnValue = string.Empty;
                foreach (RosteredPlayerViewModel p in this.DropPlayers)
                {
                    returnValue += p.PlayerID;
                    if (i != DropPlayers.Count)
                        returnValue += ";";
                    i++;
                }
                return returnValue;
            }
        }
        /// <summary>
        /// Height for a two-column grid of the larger side's players at 65 units per row, rounding
        /// rows up: 3 offered and 2 received give max 3, rows (3+1)/2 = 2, height 130; no players
        /// give 0.
        /// </summary>
        public int FlexLayoutHeightRequest
        {
            get
            {
                int maxAssetsByAnyTeam = PlayersOfferedByUsersTeam.Count > PlayersReceivedByUsersTeam.Count ? PlayersOfferedByUsersTeam.Count : PlayersReceivedByUsersTeam.Count;
                int numberOfRows = (maxAssetsByAnyTeam + 1) / 2;
                int rowWidth = 65;
                return numberOfRows * rowWidth;
            }
        }
        public bool ShowAcceptButton => !ViewingTeamOfferedTrade; // SHOW ONLY TO RECIPION OF THE TRADE OFFER
        public bool ShowRejectButton => !ViewingTeamOfferedTrade; // SHOW ONLY TO RECIPION OF THE TRADE OFFER
        public bool ShowWithdrawButton => ViewingTeamOfferedTrade; // SHOW ONLY TO THE INITIATOR OF THE TRADE OFFER



        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters pass no argument.
        /// </summary>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public TradeOffer()
        {
        }
        /// <summary>
        /// Starts a new offer with ID 0 and empty player lists; the FAAB values keep their defaults
        /// of 0 and false.
        /// </summary>
        public TradeOffer(int offeringTeamID, int otherTeamID)
        {
            this.TradeOfferID = 0;
            this.OfferingTeamID = offeringTeamID;
            this.OtherTeamID = otherTeamID;
            this.PlayersTradedAwayByOfferingTeam = new List<RosteredPlayerViewModel>();
            this.PlayersTradedAwayByOtherTeam = new List<RosteredPlayerViewModel>();
            this.DropPlayers = new List<RosteredPlayerViewModel>();
        }
        /// <summary>
        /// Parses the colon record written by TradeOfferSerialized. The lists start empty and the
        /// ID at 0, and a null or empty string returns at once. Each field is applied only if it is
        /// present and, for numbers, only if int.TryParse succeeds, so short or malformed input
        /// leaves the remaining values at their defaults. A dollar field sets its added flag to
        /// whether the amount is above zero, so "0" or a negative amount leaves the flag false.
        /// </summary>
        public TradeOffer(string serializedTradeOffer)
        {
            this.PlayersTradedAwayByOfferingTeam = new List<RosteredPlayerViewModel>();
            this.PlayersTradedAwayByOtherTeam = new List<RosteredPlayerViewModel>();
            this.DropPlayers = new List<RosteredPlayerViewModel>();
            this.TradeOfferID = 0;
            if (string.IsNullOrEmpty(serializedTradeOffer))
                return;
            string[] tradeOfferArray = serializedTradeOffer.Split(':');
            if (tradeOfferArray.Length > 0)
            {
                int tempTradeOfferID = 0;
                if (int.TryParse(tradeOfferArray[0], out tempTradeOfferID))
                    this.TradeOfferID = tempTradeOfferID;
            }
            if (tradeOfferArray.Length > 1)
            {
                int tempOfferingTeamID = 0;
                if (int.TryParse(tradeOfferArray[1], out tempOfferingTeamID))
                    this.OfferingTeamID = tempOfferingTeamID;
            }
            if (tradeOfferArray.Length > 2)
            {
                int tempOtherTeamID = 0;
                if (int.TryParse(tradeOfferArray[2], out tempOtherTeamID))
                    this.OtherTeamID = tempOtherTeamID;                
            }
            if  (tradeOfferArray.Length > 3)
            {
                int tempFAABDollarsTradedAwayByOfferingTeam = 0;
                if (int.TryParse(tradeOfferArray[3], out tempFAABDollarsTradedAwayByOfferingTeam))
                {
                    this.OfferingTeamAddedFAABDollarsToTrade = tempFAABDollarsTradedAwayByOfferingTeam > 0;
                    this.FAABDollarsTradedAwayByOfferingTeam = tempFAABDollarsTradedAwayByOfferingTeam;
                }
            }
            // An empty player field is skipped so that no entry with an empty ID is created;
            // otherwise each "|"-separated ID becomes a new RosteredPlayerViewModel with only
            // PlayerID set.
            if (tradeOfferArray.Length > 4 && tradeOfferArray[4] != string.Empty)
            {
                string[] playerIDs = tradeOfferArray[4].Split('|');
                foreach (string playerID in playerIDs)
                {
                    RosteredPlayerViewModel rp = new RosteredPlayerViewModel();
                    rp.PlayerID = playerID;
                    PlayersTradedAwayByOfferingTeam.Add(rp);
                }
            }
            if (tradeOfferArray.Length > 5)
            {
                int tempFAABDollarsTradedAwayByOtherTeam = 0;
                if (int.TryParse(tradeOfferArray[5], out tempFAABDollarsTradedAwayByOtherTeam))
                {
                    this.OtherTeamAddedFAABDollarsToTrade = tempFAABDollarsTradedAwayByOtherTeam > 0;
                    this.FAABDollarsTradedAwayByOtherTeam = tempFAABDollarsTradedAwayByOtherTeam;
                }
            }
            if (tradeOfferArray.Length > 6 && tradeOfferArray[6] != string.Empty)
            {
                string[] playerIDs = tradeOfferArray[6].Split('|');
                foreach (string playerID in playerIDs)
                {
                    RosteredPlayerViewModel rp = new RosteredPlayerViewModel();
                    rp.PlayerID = playerID;
                    PlayersTradedAwayByOtherTeam.Add(rp);
                }
            }
            // Any fields after the eighth are ignored.
            if (tradeOfferArray.Length > 7 && tradeOfferArray[7] != string.Empty)
            {
                string[] playerIDs = tradeOfferArray[7].Split('|');
                foreach (string playerID in playerIDs)
                {
                    RosteredPlayerViewModel rp = new RosteredPlayerViewModel();
                    rp.PlayerID = playerID;
                    DropPlayers.Add(rp);
                }
            }
        }

        /// <summary>
        /// MemberwiseClone copies every field, including the PropertyChanged subscribers. The three
        /// lists are then replaced with new lists holding the same elements, so adding or removing
        /// players in the copy leaves the original's lists unchanged, and null lists stay null.
        /// </summary>
        public TradeOffer DeepCopy()
        {
            TradeOffer copy = (TradeOffer)this.MemberwiseClone();
            copy.PlayersTradedAwayByOfferingTeam = this.PlayersTradedAwayByOfferingTeam?.ToList();
            copy.PlayersTradedAwayByOtherTeam = this.PlayersTradedAwayByOtherTeam?.ToList();
            copy.DropPlayers = this.DropPlayers?.ToList();
            return copy;
        }
        public void SortPlayersByPriority()
        {
        }
        /// <summary>
        /// Returns 2 if the offering team has dollars but its added flag is false, 3 for the same
        /// mismatch on the other team, and 1 otherwise; the offering team is checked first, so a
        /// double mismatch returns 2.
        /// </summary>
        public int Validate()
        {
            if (this.FAABDollarsTradedAwayByOfferingTeam > 0 && !this.OfferingTeamAddedFAABDollarsToTrade)
                return 2;
            if (this.FAABDollarsTradedAwayByOtherTeam > 0 && !this.OtherTeamAddedFAABDollarsToTrade)
                return 3;
            return 1;
        }
    }    
}
