/*
 * Models a bid group: the players a team asks for (one primary and contingencies ranked by
 * Priority, each with a bid amount) and the players it would drop. It also provides a delimited
 * text form that can be written out and parsed back. The string constructor reads the form that
 * BidGroupSerialized writes, and DeepCopy gives an editor an independent copy to change. The swap,
 * add and remove methods change Priority values in place. SortPlayersByPriority then reorders the
 * lists by those values, closes gaps and sets the up/down button flags, and
 * PopulateBidGroupMapItems turns the group into typed rows for a list. BidGroupLanding holds the
 * same data and parsing without the editing methods, and the remaining types are plain player, row
 * and list holders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
    /// <summary>
    /// Editable bid group. The requested list holds the primary and the contingency players
    /// together, told apart only by each player's PrimaryPlayer flag.
    /// </summary>
    public class BidGroup
    {
        public int BidGroupID { get; set; }
        public List<BidGroupRequestedPlayer> BidGroupRequestedPlayers { get; set; }
        public List<BidGroupDropPlayer> BidGroupDropPlayers { get; set; }
        /// <summary>
        /// Found again on every read, so it follows flag changes made by the swap and add methods.
        /// It returns the first requested player flagged primary, or null when none is.
        /// </summary>
        public BidGroupRequestedPlayer PrimaryPlayer { get { return BidGroupRequestedPlayers.Find(rp => rp.PrimaryPlayer == true); } }
        /// <summary>
        /// Builds a new list on each read, in list order rather than Priority order. Changing a
        /// returned player changes the group, but adding to or removing from the returned list does
        /// not.
        /// </summary>
        public List<BidGroupRequestedPlayer> ContingencyPlayers { get { return BidGroupRequestedPlayers.FindAll(rp => rp.PrimaryPlayer == false); } }
        /// <summary>
        /// Produces "ID:requested|requested:drop|drop", using each player's Serialized form.
        /// Example: ID 7, primary "A12" at priority 1 bidding 5, and one drop "B3" at priority 1,
        /// gives "7:1_1_A12_5:1_B3". With both lists empty it gives "7::".
        /// </summary>
        public string BidGroupSerialized
        {
            get
            {
                // Counting from 1 lets the check against Count leave the separator off after the
                // last player only.
                int index = 1;
                string serializedInfo = string.Empty;
                serializedInfo = this.BidGroupID.ToString() + ":";
                foreach (BidGroupRequestedPlayer p in BidGroupRequestedPlayers)
                {
                    serializedInfo += p.Serialized;
                    if (index != BidGroupRequestedPlayers.Count)
                    {
                        serializedInfo += "|";
                    }
                    index++;
                }
                // The second colon is written even when both lists are empty, so the parser always
                // finds the drop section in its expected place.
                serializedInfo += ":";
                index = 1;
                foreach (BidGroupDropPlayer p in BidGroupDropPlayers)
                {
                    serializedInfo += p.Serialized;
                    if (index != BidGroupDropPlayers.Count)
                    {
                        serializedInfo += "|";
                    }
                    index++;
                }

                return serializedInfo;
            }
        }
        /// <summary>
        /// Uses a different layout from BidGroupSerialized: "Priority_BidAmount_PlayerID" joined by
        /// semicolons, with no group ID and no primary flag. Example: priorities 1 and 2 bidding 5
        /// and 3 for "A12" and "C7" give "1_5_A12;2_3_C7". An empty list gives an empty string.
        /// </summary>
        public string RequestedPlayersSerializedForSaving
        {
            get
            {
                int index = 1;
                string serializedInfo = string.Empty;
                foreach (BidGroupRequestedPlayer p in BidGroupRequestedPlayers)
                {
                    serializedInfo += p.Priority.ToString() + "_" + p.BidAmount.ToString() + "_" + p.PlayerID;
                    if (index != BidGroupRequestedPlayers.Count)
                    {
                        serializedInfo += ";";
                    }
                    index++;
                }
                return serializedInfo;
            }
        }
        /// <summary>
        /// Drop players as "Priority_PlayerID" joined by semicolons, for example "1_B3;2_D4". An
        /// empty list gives an empty string.
        /// </summary>
        public string DropPlayersSerializedForSaving
        {
            get
            {
                int index = 1;
                string serializedInfo = string.Empty;
                foreach (BidGroupDropPlayer p in BidGroupDropPlayers)
                {
                    serializedInfo += p.Priority.ToString() + "_" + p.PlayerID;
                    if (index != BidGroupDropPlayers.Count)
                    {
                        serializedInfo += ";";
                    }
                    index++;
                }
                return serializedInfo;
            }
        }
        /// <summary>
        /// Rebuilds a group from the BidGroupSerialized form. Only the ID, primary flag, priority,
        /// bid and player ID are restored; names, team and headshot stay unset until
        /// FillPlayerDetails is called. Null or empty input gives ID 0 and two empty lists.
        /// </summary>
        public BidGroup(string serializedBidGroup)

        {
            // The lists are created before any parsing, so every early return still leaves usable
            // empty lists.
            this.BidGroupID = 0;
            this.BidGroupRequestedPlayers = new List<BidGroupRequestedPlayer>();
            this.BidGroupDropPlayers = new List<BidGroupDropPlayer>();
            if (string.IsNullOrEmpty(serializedBidGroup))
            {
                return;
            }
            bool valid = false;
            // Player IDs must not contain ':', '|' or '_', because those characters split the
            // sections, the entries and the fields.
            string[] components = serializedBidGroup.Split(':');
            if (components.Length > 0)
            {
                int bgID = 0;
                // If the ID part is not an integer, valid stays false, the ID stays 0 and neither
                // player section is read.
                if (int.TryParse(components[0], out bgID))
                {
                    valid = true;
                    this.BidGroupID = bgID;
                }
            }
            if (valid && components.Length > 1)
            {
                string[] rpComponent = components[1].Split('|');
                // An empty requested section, as in "7::1_B3", has to be caught here. Splitting an
                // empty string gives one empty entry, which would fail the four-field test, set
                // valid to false and so skip the drop section as well.
                if(components[1] == string.Empty)
                {
                    valid = true;
                }
                else
                {
                    for (int i = 0; i < rpComponent.Length; i++)
                    {
                        string[] rpDelimited = rpComponent[i].Split('_');
                        // Each requested entry needs exactly four underscore fields. The first
                        // entry that does not have them ends the loop: entries already added are
                        // kept, and valid is set to false so the drop section is not read.
                        if (rpDelimited.Length == 4)
                        {
                            BidGroupRequestedPlayer rp = new BidGroupRequestedPlayer();
                            // Only the exact text "1" marks the primary player; any other value
                            // makes a contingency.
                            rp.PrimaryPlayer = (rpDelimited[0] == "1" ? true : false);
                            // Convert.ToInt32 throws on non-numeric priority or bid text instead
                            // of treating the entry as malformed.
                            rp.Priority = Convert.ToInt32(rpDelimited[1]);
                            rp.PlayerID = rpDelimited[2];
                            rp.BidAmount = Convert.ToInt32(rpDelimited[3]);
                            this.BidGroupRequestedPlayers.Add(rp);
                        }
                        else
                        {
                            valid = false;
                            break;
                        }
                    }
                }
            }
            if (valid && components.Length > 2)
            {
                string[] dpComponent = components[2].Split('|');
                // An empty drop section, as in "7:1_1_A12_5:", ends parsing with no drop players.
                if(components[2] == string.Empty)
                {
                    valid = true;
                    return;
                }
                for (int i = 0; i < dpComponent.Length; i++)
                {
                    string[] dpDelimited = dpComponent[i].Split('_');
                    // A drop entry needs exactly two fields. An entry without them is skipped, but
                    // the loop goes on, so later well-formed drop entries are still added.
                    if (dpDelimited.Length == 2)
                    {
                        BidGroupDropPlayer dp = new BidGroupDropPlayer();
                        dp.Priority = Convert.ToInt32(dpDelimited[0]);
                        dp.PlayerID = dpDelimited[1];
                        this.BidGroupDropPlayers.Add(dp);
                    }
                    else
                    {
                        valid = false;
                    }
                }

            }

        }
        /// <summary>
        /// MemberwiseClone copies the ID and the MapItems reference. Both player lists are then
        /// replaced with new lists of copied players, so reordering or editing the copy leaves the
        /// original alone. MapItems is still shared with the original until
        /// PopulateBidGroupMapItems runs on the copy.
        /// </summary>
        public BidGroup DeepCopy()
        {
            BidGroup other = (BidGroup)this.MemberwiseClone();
            List<BidGroupRequestedPlayer> requestedPlayers = new List<BidGroupRequestedPlayer>();
            List<BidGroupDropPlayer> dropPlayers = new List<BidGroupDropPlayer>();
            foreach(BidGroupRequestedPlayer x in BidGroupRequestedPlayers)
            {
                BidGroupRequestedPlayer y = x.Copy();
                requestedPlayers.Add(y);
            }
            foreach(BidGroupDropPlayer x in BidGroupDropPlayers)
            {
                BidGroupDropPlayer y = x.Copy();
                dropPlayers.Add(y);
            }
            other.BidGroupRequestedPlayers = requestedPlayers;
            other.BidGroupDropPlayers = dropPlayers;
            return other;
        }
        /// <summary>
        /// Sorts both lists by their current Priority and renumbers them 1..n, closing gaps, so
        /// priorities 1, 3, 4 become 1, 2, 3. It then sets the up/down flags from list position.
        /// List.Sort is not stable, so players sharing a priority may come out in either order
        /// before renumbering.
        /// </summary>
        public void SortPlayersByPriority()
        {
            // The requested list includes the primary player, so a primary at priority 1 sorts
            // first and keeps 1 after renumbering.
            BidGroupRequestedPlayers.Sort((x, y) => x.Priority.CompareTo(y.Priority));
            int intCount = 1;
            foreach (BidGroupRequestedPlayer player in BidGroupRequestedPlayers)
            {
                player.Priority = intCount;
                intCount++;
            }


            BidGroupDropPlayers.Sort((x, y) => x.Priority.CompareTo(y.Priority));
            intCount = 1;
            foreach (BidGroupDropPlayer player in BidGroupDropPlayers)
            {
                player.Priority = intCount;
                intCount++;
            }

            // The flags are set after renumbering, so they match list position. The first item
            // gets no up button and the last no down button, and a single item gets neither.
            intCount = 1;
            foreach (BidGroupRequestedPlayer player in BidGroupRequestedPlayers)
            {
                player.ShowUpButton = intCount > 1 ? true : false;
                player.ShowDownButton = intCount < BidGroupRequestedPlayers.Count ? true : false;
                intCount++;
            }

            intCount = 1;
            foreach (BidGroupDropPlayer player in BidGroupDropPlayers)
            {
                player.ShowUpButton = intCount > 1 ? true : false;
                player.ShowDownButton = intCount < BidGroupDropPlayers.Count ? true : false;
                intCount++;
            }


        }
        /// <summary>
        /// Returns a status code. 2 means there are no requested players, 3 means some bid is
        /// negative or above faabBalance, 4 means a player after the first in list order bids more
        /// than the primary, and 1 means the group passed. Example with faabBalance 10: bids 5 then
        /// 6 give 4, bids 5 then 12 give 3, and bids 5 then 5 give 1. A bid of 0 is accepted.
        /// </summary>
        public int Validate(int faabBalance)
        {
            if(BidGroupRequestedPlayers.Count <= 0)
            {
                return 2;
            }
            int intPriority = 1;
            // Compares against the flagged primary's bid, or against the first list entry when no
            // player is flagged primary.
            int primaryBidAmount = (PrimaryPlayer ?? BidGroupRequestedPlayers[0]).BidAmount;
            foreach(BidGroupRequestedPlayer player in BidGroupRequestedPlayers)
            {
                if(player.BidAmount < 0 || player.BidAmount > faabBalance)
                {
                    return 3;
                }
                else
                {
                    // The first list entry is not compared with the primary bid. Because of this,
                    // the result depends on list order, which SortPlayersByPriority sets.
                    if(intPriority > 1)
                    {
                        if(player.BidAmount > primaryBidAmount)
                        {
                            return 4;
                        }
                    }
                }
                // Each player is checked against the balance before the primary comparison, so the
                // first failing player in list order decides whether 3 or 4 comes back.
                intPriority++;
            }
            return 1;
        }
        /// <summary>
        /// Contingency priorities are left as they are, so they still start at 2 after the primary
        /// is removed.
        /// </summary>
        public void RemovePrimaryPlayer()
        {
            BidGroupRequestedPlayers.RemoveAll(rp => rp.PrimaryPlayer == true);
        }
        public void RemoveContingencyPlayers()
        {
            BidGroupRequestedPlayers.RemoveAll(rp => rp.PrimaryPlayer == false);
        }
        /// <summary>
        /// Assigns a new list rather than clearing the old one, so any other reference to the old
        /// list still sees the removed players.
        /// </summary>
        public void RemoveDropPlayers()
        {
            BidGroupDropPlayers = new List<BidGroupDropPlayer>();
        }
        /// <summary>
        /// Removes every requested player with this ID, then renumbers the contingencies from 2 in
        /// priority order and leaves 1 for the primary. Example: contingencies at 2, 3, 4, removing
        /// the one at 3, leaves 2, 3. If the removed player was the primary, the group is left with
        /// no primary and the contingencies still start at 2.
        /// </summary>
        public void RemoveRequestedPlayer(string playerID)
        {
            int intPriority = 2;
            BidGroupRequestedPlayers.RemoveAll(rp => rp.PlayerID == playerID);
            // OrderBy works on a snapshot from ContingencyPlayers, but it yields the same player
            // objects, so the new priorities land on the group's players.
            foreach (BidGroupRequestedPlayer rp in ContingencyPlayers.OrderBy(cp => cp.Priority))
            {
                rp.Priority = intPriority;
                intPriority++;
            }
        }
        /// <summary>
        /// Removes every drop player with this ID and renumbers the rest from 1 in priority order,
        /// so 1, 2, 3 with 2 removed becomes 1, 2.
        /// </summary>
        public void RemoveDropPlayer(string playerID)
        {
            int intPriority = 1;
            BidGroupDropPlayers.RemoveAll(dp => dp.PlayerID == playerID);
            foreach (BidGroupDropPlayer dp in BidGroupDropPlayers.OrderBy(dp => dp.Priority))
            {
                dp.Priority = intPriority;
                intPriority++;
            }
        }
        /// <summary>
        /// Moves the source player into the target's priority slot and shifts the players in
        /// between by one, rather than exchanging just the two. Example with priorities 1 to 4:
        /// source 1 and target 3 turns the players at 2 and 3 into 1 and 2, and the source becomes
        /// 3. Source 4 and target 2 turns 2 and 3 into 3 and 4, and the source becomes 2.
        /// </summary>
        public void SwapRequestedPlayers(BidGroupRequestedPlayer sourcePlayer, BidGroupRequestedPlayer targetPlayer)
        {
            // Both priorities are read before anything changes, because the shifting loops also
            // visit the source and target players.
            int intSourcePriority = sourcePlayer.Priority;
            int intTargetPriority = targetPlayer.Priority;
            // If either player holds the primary flag, it passes to the other one, whatever
            // priorities they end with. For adjacent players, as with the up/down buttons, the
            // flag ends on the player at priority 1.
            if (sourcePlayer.PrimaryPlayer)
            {
                sourcePlayer.PrimaryPlayer = false;
                targetPlayer.PrimaryPlayer = true;
            }
            else if (targetPlayer.PrimaryPlayer)
            {
                sourcePlayer.PrimaryPlayer = true;
                targetPlayer.PrimaryPlayer = false;
            }

            // Equal priorities fall through both branches, so only the primary flag handling above
            // takes effect.
            if (intSourcePriority < intTargetPriority)
            {
                foreach (BidGroupRequestedPlayer rp in BidGroupRequestedPlayers)
                {
                    // The range starts just above the source, so the source is not decremented
                    // here before it is given the target's priority.
                    if (rp.Priority > intSourcePriority && rp.Priority <= intTargetPriority)
                    {
                        rp.Priority = rp.Priority - 1;
                    }
                }
                sourcePlayer.Priority = intTargetPriority;
            }
            else if (intSourcePriority > intTargetPriority)
            {
                foreach (BidGroupRequestedPlayer rp in BidGroupRequestedPlayers)
                {
                    // The range stops just below the source, so the source is not incremented
                    // before it takes the target's priority.
                    if (rp.Priority >= intTargetPriority && rp.Priority < intSourcePriority)
                    {
                        rp.Priority = rp.Priority + 1;
                    }
                }
                sourcePlayer.Priority = intTargetPriority;
            }
        }
        /// <summary>
        /// Same moving shift as SwapRequestedPlayers, without primary flag handling, because drop
        /// players have none.
        /// </summary>
        public void SwapDropPlayers(BidGroupDropPlayer sourcePlayer, BidGroupDropPlayer targetPlayer)
        {
            int intSourcePriority = sourcePlayer.Priority;
            int intTargetPriority = targetPlayer.Priority;

            if (intSourcePriority < intTargetPriority)
            {
                foreach (BidGroupDropPlayer dp in BidGroupDropPlayers)
                {
                    if (dp.Priority > intSourcePriority && dp.Priority <= intTargetPriority)
                    {
                        dp.Priority = dp.Priority - 1;
                    }
                }
                sourcePlayer.Priority = intTargetPriority;
            }
            else if (intSourcePriority > intTargetPriority)
            {
                foreach (BidGroupDropPlayer rp in BidGroupDropPlayers)
                {
                    if (rp.Priority >= intTargetPriority && rp.Priority < intSourcePriority)
                    {
                        rp.Priority = rp.Priority + 1;
                    }
                }
                sourcePlayer.Priority = intTargetPriority;
            }
        }
        /// <summary>
        /// Makes the player primary at priority 1 and moves down by one every contingency whose
        /// priority was above the player's old one. Example: contingencies at 2, 3, 4, promoting
        /// the one at 3, gives the promoted player 1, turns 4 into 3 and leaves 2. Other players'
        /// primary flags are not changed, and the player is not added to the list here.
        /// </summary>
        public void AddPrimaryPlayer(BidGroupRequestedPlayer sourcePlayer)
        {
            int intOriginalPriority = sourcePlayer.Priority;
            sourcePlayer.Priority = 1;
            sourcePlayer.PrimaryPlayer = true;
            // ContingencyPlayers is read after the flag is set, so the promoted player itself is
            // left out of the shift.
            foreach (BidGroupRequestedPlayer cp in ContingencyPlayers)
            {
                if (cp.Priority > intOriginalPriority)
                {
                    cp.Priority = cp.Priority - 1;
                }
            }
        }
        /// <summary>
        /// Gives the player the priority just after the current contingencies: with contingencies
        /// at 2, 3, 4 the count is 3, so it gets 5. The count is taken before the flag is cleared,
        /// so it assumes the player is not yet a contingency in the list. The method neither adds
        /// the player to the list nor renumbers others.
        /// </summary>
        public void AddContingencyPlayer(BidGroupRequestedPlayer sourcePlayer)
        {
            int contingencyCount = ContingencyPlayers.Count;
            sourcePlayer.Priority = contingencyCount + 2;
            sourcePlayer.PrimaryPlayer = false;
        }

        /// <summary>
        /// Rows for the group's list view, filled only by PopulateBidGroupMapItems.
        /// </summary>
        public List<BidGroupMapItem> MapItems { get; set; }
        /// <summary>
        /// Rebuilds MapItems in a fixed order. First the primary header (1), then the primary row
        /// (2) or the add-primary placeholder (3). Next the contingency header (4), a row per
        /// contingency in priority order (5) and the add-contingency row (6). Last the drop header
        /// (7), a row per drop player in priority order (8) and the add-drop row (9). There are
        /// always six fixed rows plus one per player. A primary, two contingencies and one drop
        /// give 9 rows, and the rows share the group's player objects.
        /// </summary>
        public void PopulateBidGroupMapItems()
        {
            MapItems = new List<BidGroupMapItem>();
            BidGroupMapItem PrimaryPlayerHeaderItem = new BidGroupMapItem(1);
            MapItems.Add(PrimaryPlayerHeaderItem);

            if (PrimaryPlayer == null)
            {
                BidGroupMapItem AddPrimaryPlayerItem = new BidGroupMapItem(3);
                MapItems.Add(AddPrimaryPlayerItem);
            }
            else
            {
                BidGroupMapItem PrimaryPlayerItem = new BidGroupMapItem(2, PrimaryPlayer);
                MapItems.Add(PrimaryPlayerItem);
            }

            BidGroupMapItem ContingencyPlayerHeaderItem = new BidGroupMapItem(4);
            MapItems.Add(ContingencyPlayerHeaderItem);
            foreach (BidGroupRequestedPlayer cp in ContingencyPlayers.OrderBy(cp => cp.Priority))
            {
                BidGroupMapItem ContingencyPlayerItem = new BidGroupMapItem(5, cp);
                MapItems.Add(ContingencyPlayerItem);
            }

            BidGroupMapItem AddContingencyPlayerItem = new BidGroupMapItem(6);
            MapItems.Add(AddContingencyPlayerItem);

            BidGroupMapItem DropPlayerHeaderItem = new BidGroupMapItem(7);
            MapItems.Add(DropPlayerHeaderItem);
            foreach (BidGroupDropPlayer dp in BidGroupDropPlayers.OrderBy(cp => cp.Priority))
            {
                BidGroupMapItem DropPlayerItem = new BidGroupMapItem(8, dp);
                MapItems.Add(DropPlayerItem);
            }
            BidGroupMapItem AddDropPlayerItem = new BidGroupMapItem(9);
            MapItems.Add(AddDropPlayerItem);
        }
        /// <summary>
        /// Starts with ID 0 and empty lists, the same state as parsing an empty string.
        /// </summary>
        public BidGroup()
        {
            this.BidGroupID = 0;
            this.BidGroupRequestedPlayers = new List<BidGroupRequestedPlayer>();
            this.BidGroupDropPlayers = new List<BidGroupDropPlayer>();
        }
    }
    
    /// <summary>
    /// Holds the same data and BidGroupSerialized format as BidGroup. Unlike BidGroup, it has no
    /// editing methods, and it handles empty sections and the primary bid in its own way.
    /// </summary>
    public class BidGroupLanding
    {
        public int BidGroupID { get; set; }
        public List<BidGroupRequestedPlayer> BidGroupRequestedPlayers { get; set; }
        public List<BidGroupDropPlayer> BidGroupDropPlayers { get; set; }
        /// <summary>
        /// True only when the drop list is empty. It reads Count, so the drop list must not be
        /// null.
        /// </summary>
        public bool NoDropPlayer
        {
            get
            {
                if(BidGroupDropPlayers.Count == 0)
                {
                    return true;
                }
                return false;
            }
        }
        public BidGroupRequestedPlayer PrimaryPlayer { get { return BidGroupRequestedPlayers.Find(rp => rp.PrimaryPlayer == true); } }
        public List<BidGroupRequestedPlayer> ContingencyPlayers{ get { return BidGroupRequestedPlayers.FindAll(rp => rp.PrimaryPlayer == false); } }
        public string BidGroupSerialized
        {
            get
            {
                int index = 1;
                string serializedInfo = string.Empty;
                serializedInfo = this.BidGroupID.ToString() + ":";
                foreach (BidGroupRequestedPlayer p in BidGroupRequestedPlayers)
                {
                    serializedInfo += p.Serialized;
                    if (index != BidGroupRequestedPlayers.Count)
                    {
                        serializedInfo += "|";
                    }
                    index += 1;
                }
                serializedInfo += ":";
                index = 1;
                foreach (BidGroupDropPlayer p in BidGroupDropPlayers)
                {
                    serializedInfo += p.Serialized;
                    if (index != BidGroupDropPlayers.Count)
                    {
                        serializedInfo += "|";
                    }
                    index += 1;
                }

                return serializedInfo;
            }
        }
        public string RequestedPlayersSerializedForSaving
        {
            get
            {
                int index = 1;
                string serializedInfo = string.Empty;
                foreach (BidGroupRequestedPlayer p in BidGroupRequestedPlayers)
                {
                    serializedInfo += p.Priority.ToString() + "_" + p.BidAmount.ToString() + "_" + p.PlayerID;
                    if (index != BidGroupRequestedPlayers.Count)
                    {
                        serializedInfo += ";";
                    }
                    index += 1;
                }
                return serializedInfo;
            }
        }
        public string DropPlayersSerializedForSaving
        {
            get
            {
                int index = 1;
                string serializedInfo = string.Empty;
                foreach (BidGroupDropPlayer p in BidGroupDropPlayers)
                {
                    serializedInfo += p.Priority.ToString() + "_" + p.PlayerID;
                    if (index != BidGroupDropPlayers.Count)
                    {
                        serializedInfo += ";";
                    }
                    index += 1;
                }
                return serializedInfo;
            }
        }
        /// <summary>
        /// Parses the same format as the BidGroup constructor, except that empty sections are not
        /// treated specially. An empty requested section, as in "7::1_B3", yields one malformed
        /// entry, so valid becomes false and the drop section is not read; the group ends with no
        /// players. An empty drop section yields one malformed entry, which is skipped.
        /// </summary>
        public BidGroupLanding(string serializedBidGroup)
        {
            this.BidGroupID = 0;
            this.BidGroupRequestedPlayers = new List<BidGroupRequestedPlayer>();
            this.BidGroupDropPlayers = new List<BidGroupDropPlayer>();
            if (string.IsNullOrEmpty(serializedBidGroup))
            {
                return;
            }
            // valid gates the requested and drop sections. It is set by the ID parse and cleared
            // by the first malformed requested entry.
            bool valid = false;
            string[] components = serializedBidGroup.Split(':');
            if (components.Length > 0)
            {
                int bgID = 0;
                if (int.TryParse(components[0], out bgID))
                {
                    valid = true;
                    this.BidGroupID = bgID;
                }
            }
            if (valid && components.Length > 1)
            {
                string[] rpComponent = components[1].Split('|');
                for (int i = 0; i < rpComponent.Length; i++)
                {
                    // Malformed requested entries end the loop and skip the drop section, as in
                    // BidGroup.
                    string[] rpDelimited = rpComponent[i].Split('_');
                    if(rpDelimited.Length == 4)
                    {
                        BidGroupRequestedPlayer rp = new BidGroupRequestedPlayer();
                        rp.PrimaryPlayer = (rpDelimited[0] == "1" ? true : false);
                        rp.Priority = Convert.ToInt32(rpDelimited[1]);
                        rp.PlayerID = rpDelimited[2];
                        rp.BidAmount = Convert.ToInt32(rpDelimited[3]);
                        this.BidGroupRequestedPlayers.Add(rp);
                    }
                    else
                    {
                        valid = false;
                        break;
                    }
                }
            }
            if (valid && components.Length > 2)
            {
                string[] dpComponent = components[2].Split('|');
                for (int i = 0; i < dpComponent.Length; i++)
                {
                    string[] dpDelimited = dpComponent[i].Split('_');
                    // Malformed drop entries are skipped and the loop goes on.
                    if (dpDelimited.Length == 2)
                    {
                        BidGroupDropPlayer dp = new BidGroupDropPlayer();
                        dp.Priority = Convert.ToInt32(dpDelimited[0]);
                        dp.PlayerID = dpDelimited[1];
                        this.BidGroupDropPlayers.Add(dp);
                    }
                    else
                    {
                        valid = false;
                    }
                }

            }

        }
        /// <summary>
        /// Copies each player into new lists so the copy's players and lists can change without
        /// touching the original.
        /// </summary>
        public BidGroupLanding DeepCopy()
        {
            BidGroupLanding other = (BidGroupLanding)this.MemberwiseClone();
            List<BidGroupRequestedPlayer> requestedPlayers = new List<BidGroupRequestedPlayer>();
            List<BidGroupDropPlayer> dropPlayers = new List<BidGroupDropPlayer>();
            foreach (BidGroupRequestedPlayer x in BidGroupRequestedPlayers)
            {
                BidGroupRequestedPlayer y = x.Copy();
                requestedPlayers.Add(y);
            }
            foreach (BidGroupDropPlayer x in BidGroupDropPlayers)
            {
                BidGroupDropPlayer y = x.Copy();
                dropPlayers.Add(y);
            }
            other.BidGroupRequestedPlayers = requestedPlayers;
            other.BidGroupDropPlayers = dropPlayers;
            return other;
        }
        /// <summary>
        /// Same sort, renumber and button-flag steps as BidGroup.SortPlayersByPriority.
        /// </summary>
        public void SortPlayersByPriority()
        {
            BidGroupRequestedPlayers.Sort((x, y) => x.Priority.CompareTo(y.Priority));
            int intCount = 1;
            foreach (BidGroupRequestedPlayer player in BidGroupRequestedPlayers)
            {
                player.Priority = intCount;
                intCount += 1;
            }


            BidGroupDropPlayers.Sort((x, y) => x.Priority.CompareTo(y.Priority));
            intCount = 1;
            foreach (BidGroupDropPlayer player in BidGroupDropPlayers)
            {
                player.Priority = intCount;
                intCount += 1;
            }

            intCount = 1;
            foreach (BidGroupRequestedPlayer player in BidGroupRequestedPlayers)
            {
                player.ShowUpButton = intCount > 1 ? true : false;
                player.ShowDownButton = intCount < BidGroupRequestedPlayers.Count ? true : false;
                intCount += 1;
            }

            intCount = 1;
            foreach (BidGroupDropPlayer player in BidGroupDropPlayers)
            {
                player.ShowUpButton = intCount > 1 ? true : false;
                player.ShowDownButton = intCount < BidGroupDropPlayers.Count ? true : false;
                intCount += 1;
            }


        }
        /// <summary>
        /// Returns the same codes as BidGroup.Validate (2 empty, 3 bid out of range, 4 bid above
        /// the primary, 1 passed). Here the primary bid is always the first list entry, not the
        /// flagged primary, so the list should already be in priority order.
        /// </summary>
        public int Validate(int faabBalance)
        {
            if (BidGroupRequestedPlayers.Count <= 0)
            {
                return 2;
            }
            int intPriority = 1;
            int primaryBidAmount = BidGroupRequestedPlayers[0].BidAmount;
            foreach (BidGroupRequestedPlayer player in BidGroupRequestedPlayers)
            {
                if (player.BidAmount < 0 || player.BidAmount > faabBalance)
                {
                    return 3;
                }
                else
                {
                    if (intPriority > 1)
                    {
                        if (player.BidAmount > primaryBidAmount)
                        {
                            return 4;
                        }
                    }
                }
                intPriority += 1;
            }
            return 1;
        }
        /// <summary>
        /// Leaves both lists null and the ID at 0. The lists must be assigned before any list-based
        /// member is used.
        /// </summary>
        public BidGroupLanding()
        {

        }
    }
    
    /// <summary>
    /// One row of the bid group list. ItemType uses the codes 1 to 9 that PopulateBidGroupMapItems
    /// assigns, and the Is... properties let a template test for each code.
    /// </summary>
    public class BidGroupMapItem
    {
        // The item types the bid group map's drag and drop moves players between.
        public enum ItemTypeEnum
        {
            primary = 2,
            primary_placeholder = 3,
            contingency = 5,
            contingency_placeholder = 6,
            drop = 8
        }

        /// <summary>
        /// A plain int rather than ItemTypeEnum, so it also holds the header and add-drop codes (1,
        /// 4, 7, 9) that the enum does not name.
        /// </summary>
        public int ItemType { get; set; }
        /// <summary>
        /// Set only by the requested-player constructor, for primary and contingency rows.
        /// </summary>
        public BidGroupRequestedPlayer RequestedPlayer { get; set; }
        /// <summary>
        /// Set only by the drop-player constructor, for drop rows.
        /// </summary>
        public BidGroupDropPlayer DropPlayer { get; set; }
        public bool IsPrimaryPlayerHeaderItem
        {
            get
            {
                if(ItemType == 1)
                {
                    return true;
                }
                return false;
            }
        }
        public bool IsPrimaryPlayerItem
        {
            get
            {
                if(ItemType == 2)
                {
                    return true;
                }
                return false;
            }
        }
        public bool IsAddPrimaryPlayerItem
        {
            get
            {
                if (ItemType == 3)
                {
                    return true;
                }
                return false;
            }
        }
        public bool IsContingencyPlayersHeaderItem
        {
            get
            {
                if (ItemType == 4)
                {
                    return true;
                }
                return false;
            }
        }
        public bool IsContingencyPlayerItem
        {
            get
            {
                if (ItemType == 5)
                {
                    return true;
                }
                return false;
            }
        }
        public bool IsAddContingencyPlayersItem
        {
            get
            {
                if (ItemType == 6)
                {
                    return true;
                }
                return false;
            }
        }
        public bool IsDropPlayersHeaderItem
        {
            get
            {
                if(ItemType == 7)
                {
                    return true;
                }
                return false;
            }
        }
        public bool IsDropPlayerItem
        {
            get
            {
                if (ItemType == 8)
                {
                    return true;
                }
                return false;
            }
        }
        public bool IsAddDropPlayersItem
        {
            get
            {
                if (ItemType == 9)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Used for header and placeholder rows, which carry no player.
        /// </summary>
        public BidGroupMapItem(int itemType)
        {
            this.ItemType = itemType;
        }
        public BidGroupMapItem(int itemType, BidGroupRequestedPlayer requestedPlayer)
        {
            this.ItemType = itemType;
            this.RequestedPlayer = requestedPlayer;
        }
        public BidGroupMapItem(int itemType, BidGroupDropPlayer dropPlayer)
        {
            this.ItemType = itemType;
            this.DropPlayer = dropPlayer;
        }
    }


    /// <summary>
    /// One requested player. It holds the fields the bid group format stores (ID, flag, priority,
    /// bid) plus display details filled in from a free agent.
    /// </summary>
    public class BidGroupRequestedPlayer
    {
        public string PlayerID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PositionCode { get; set; }
        /// <summary>
        /// Maps the position code to a color from the running application's resources. A null or
        /// unrecognised code gives black, so this needs Application.Current and those resource
        /// keys.
        /// </summary>
        public Color PositionColor
        {
            get
            {
                switch (PositionCode)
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
                    default:
                        return Color.Black;
                }
            }
        }
        public string NFLTeam { get; set; }
        /// <summary>
        /// Builds a logo file name from the trimmed team code, so "NE " gives "logo_NE.png". A null
        /// or empty team gives the fixed fallback image name.
        /// </summary>
        public string NFLTeamLogoSourceFilename
        {
            get
            {
                string defaultPhotoFilename = "anonymous3.png";
                if (!string.IsNullOrEmpty(NFLTeam))
                {
                    return "logo_" + NFLTeam.Trim() + ".png";
                }
                return defaultPhotoFilename;
            }
        }
        /// <summary>
        /// Whole-number bid. Validate keeps it between 0 and the balance and requires contingencies
        /// not to bid above the primary.
        /// </summary>
        public int BidAmount { get; set; }
        public bool PrimaryPlayer { get; set; }
        /// <summary>
        /// Rank among the requested players; the primary is kept at 1 and contingencies start at 2.
        /// </summary>
        public int Priority { get; set; }
        public string InjuryStatus { get; set; }
        /// <summary>
        /// Gives text like "NE - QB". It calls Trim on both values, so both must be set.
        /// </summary>
        public string NFLTeamAndPositionLabel
        {
            get
            {
                return NFLTeam.Trim() + " - " + PositionCode.Trim();
            }
        }
        /// <summary>
        /// "Sam" and "Lee" give "S. Lee". With no first name, only the last name is returned.
        /// </summary>
        public string FirstInitialAndLastName
        {
            get
            {
                if (string.IsNullOrEmpty(FirstName))
                {
                    return LastName;
                }
                return FirstName.Substring(0, 1) + ". " + LastName;
            }
        }
        public string FullName
        {
            get
            {
                if (string.IsNullOrEmpty(FirstName))
                {
                    return LastName;
                }
                return FirstName + " " + LastName;
            }
        }
        public string HeadshotFileNameAndExtension { get; set; }
        /// <summary>
        /// Appends the stored file name to a fixed base address. An unset file name leaves only the
        /// base.
        /// </summary>
        public string HeadshotImageUrl
        {
            get
            {
                return "https://fantasy-site.example/images/Players/" + HeadshotFileNameAndExtension;
            }
        }
        /// <summary>
        /// Set by SortPlayersByPriority from the player's position in its list.
        /// </summary>
        public bool ShowUpButton { get; set; }
        public bool ShowDownButton { get; set; }
        /// <summary>
        /// Produces "primary_Priority_PlayerID_BidAmount" with primary as "1" or "0", for example
        /// "1_1_A12_5". This is the per-entry layout that the BidGroup string constructor expects,
        /// and its field order differs from RequestedPlayersSerializedForSaving.
        /// </summary>
        public string Serialized
        {
            get
            {
                string isPrimary = this.PrimaryPlayer ? "1" : "0";
                string serialized = isPrimary + "_" + this.Priority.ToString() + "_" + this.PlayerID + "_" + this.BidAmount.ToString();
                return serialized;
            }
        }
        public BidGroupRequestedPlayer()
        {

        }
        /// <summary>
        /// Starts a new request from a free agent with a bid of 1. The headshot is not copied here;
        /// FillPlayerDetails copies it.
        /// </summary>
        public BidGroupRequestedPlayer(FreeAgentForPickup fa, bool primaryPlayer, int priority)
        {
            this.PlayerID = fa.PlayerID;
            this.FirstName = fa.FirstName;
            this.LastName = fa.LastName;
            this.PositionCode = fa.Position;
            this.NFLTeam = fa.NFLTeam;
            this.PrimaryPlayer = primaryPlayer;
            this.Priority = priority;
            this.BidAmount = 1;
        }
        /// <summary>
        /// Shallow copy, which is enough because every field is a value type or an immutable
        /// string.
        /// </summary>
        public BidGroupRequestedPlayer Copy()
        {
            return (BidGroupRequestedPlayer)this.MemberwiseClone();
        }
        /// <summary>
        /// Adds the display fields to a player that has only been parsed. The ID, priority, bid and
        /// primary flag are left unchanged.
        /// </summary>
        public void FillPlayerDetails(FreeAgentForPickup fa)
        {
            this.FirstName = fa.FirstName;
            this.LastName = fa.LastName;
            this.PositionCode = fa.Position;
            this.NFLTeam = fa.NFLTeam;
            this.HeadshotFileNameAndExtension = fa.HeadshotFileNameAndExtension;
        }

    }

    /// <summary>
    /// One player offered for dropping. It has only an ID and a priority in the bid group format,
    /// plus display details filled in from a rostered player.
    /// </summary>
    public class BidGroupDropPlayer
    {
        public string PlayerID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PositionCode { get; set; }
        /// <summary>
        /// Same resource lookup as the requested player's color, with black for a null or unknown
        /// code.
        /// </summary>
        public Color PositionColor
        {
            get
            {
                switch (PositionCode)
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
                    default:
                        return Color.Black;
                }
            }
        }
        public string NFLTeam { get; set; }
        /// <summary>
        /// "logo_" plus the trimmed team code and ".png", or the fallback image name when the team
        /// is empty.
        /// </summary>
        public string NFLTeamLogoSourceFilename
        {
            get
            {
                string defaultPhotoFilename = "anonymous3.png";
                if (!string.IsNullOrEmpty(NFLTeam))
                {
                    return "logo_" + NFLTeam.Trim() + ".png";
                }
                return defaultPhotoFilename;
            }
        }
        /// <summary>
        /// Rank among the drop players, starting at 1.
        /// </summary>
        public int Priority { get; set; }
        public string InjuryStatus { get; set; }
        /// <summary>
        /// Both team and position must be set, since each is trimmed.
        /// </summary>
        public string NFLTeamAndPositionLabel
        {
            get
            {
                return NFLTeam.Trim() + " - " + PositionCode.Trim();
            }
        }
        /// <summary>
        /// First initial plus last name, or only the last name when there is no first name.
        /// </summary>
        public string FirstInitialAndLastName
        {
            get
            {
                if (string.IsNullOrEmpty(FirstName))
                {
                    return LastName;
                }
                return FirstName.Substring(0, 1) + ". " + LastName;
            }
        }
        public string FullName
        {
            get
            {
                if (string.IsNullOrEmpty(FirstName))
                {
                    return LastName;
                }
                return FirstName + " " + LastName;
            }
        }
        public string HeadshotFileNameAndExtension { get; set; }
        /// <summary>
        /// Fixed base address followed by the stored file name.
        /// </summary>
        public string HeadshotImageUrl
        {
            get
            {
                return "https://fantasy-site.example/images/Players/" + HeadshotFileNameAndExtension;
            }
        }
        /// <summary>
        /// Set by SortPlayersByPriority from the player's list position.
        /// </summary>
        public bool ShowUpButton { get; set; }
        public bool ShowDownButton { get; set; }
        /// <summary>
        /// Produces "Priority_PlayerID", for example "1_B3", which is the two-field drop entry the
        /// string constructors parse.
        /// </summary>
        public string Serialized
        {
            get
            {
                string serialized =  this.Priority.ToString() + "_" + this.PlayerID ;
                return serialized;
            }
        }
        /// <summary>
        /// Shallow copy; all fields are value types or strings.
        /// </summary>
        public BidGroupDropPlayer Copy()
        {
            return (BidGroupDropPlayer)this.MemberwiseClone();
        }
        /// <summary>
        /// Copies display details onto a parsed drop player, leaving its ID and priority unchanged.
        /// </summary>
        public void FillPlayerDetails(RosteredPlayerViewModel rp)
        {
            this.FirstName = rp.FirstName;
            this.LastName = rp.LastName;
            this.PositionCode = rp.Position;
            this.NFLTeam = rp.NFLTeam;
            this.HeadshotFileNameAndExtension = rp.HeadshotFileNameAndExtension;
        }

        public BidGroupDropPlayer()
        {

        }
        /// <summary>
        /// Starts a drop entry from a rostered player at the given priority. The headshot is left
        /// for FillPlayerDetails.
        /// </summary>
        public BidGroupDropPlayer(RosteredPlayerViewModel rp, int priority)
        {
            this.PlayerID = rp.PlayerID;
            this.FirstName = rp.FirstName;
            this.LastName = rp.LastName;
            this.PositionCode = rp.Position;
            this.NFLTeam = rp.NFLTeam;
            this.Priority = priority;

        }
    }

    /// <summary>
    /// Holds the rostered players offered for a trade, starting with an empty list.
    /// </summary>
    public class TradeLauncherViewModel
    {
        public List<RosteredPlayerViewModel> RosteredPlayers { get; set; }
        public TradeLauncherViewModel()
        {
            this.RosteredPlayers = new List<RosteredPlayerViewModel>();
        }
    }

    /// <summary>
    /// Holds the surviving and eliminated teams' standings in separate lists, both created empty so
    /// callers can add rows right away.
    /// </summary>
    public class LeagueStandingsVM
    {
        public List<GuillotineAliveTeamStandingsRecord> AliveTeams { get; set; }
        public List<GuillotineChoppedTeamStandingsRecord> ChoppedTeams { get; set; }
        public LeagueStandingsVM()
        {
            AliveTeams = new List<GuillotineAliveTeamStandingsRecord>();
            ChoppedTeams = new List<GuillotineChoppedTeamStandingsRecord>();
        }
    }
}
