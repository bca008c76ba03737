/*
 * Rebuilds the draft room's list of available players and pushes it into the bound
 * FilteredPlayerPool collection. A ranked player is kept only if all of these hold: it is flagged
 * as a free agent, it is absent from the rostered players, it matches the search text, it passes
 * the position filter, the team has not hit that position's maximum, and, while minimums must be
 * filled, it plays a position still under its minimum. Each kept player then gets its queue state,
 * button style, theme flag and week set. The list is sorted by the chosen column and direction.
 * The two helpers read TeamRosterSettings per position to decide the maximum and minimum checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmHelpers;
using MvvmHelpers.Interfaces;
using Guillotine.Models;
using Guillotine.Services;
using Guillotine.Shared.Models;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.ViewModels {
    public partial class DraftRoomViewModel : ViewModelBase {

        /// <summary>
        /// Each call starts from an empty list, so no earlier result is reused. Position filter
        /// rules: an empty filter list passes every position; a list containing "FLEX" also passes
        /// RB, WR and TE; otherwise the player's Position must be in the list. For example, the
        /// list {"FLEX","QB"} passes a TE and a QB but not a K.
        /// </summary>
        private void getFilteredPlayerPool(bool filterOnly = false, bool sortOnly = false)
        {
            Console.WriteLine("getFilteredPlayerPool ..." + DateTime.Now.ToString());
            filteredPlayerPool = new List<DraftRoomMobileVM_RankedPlayer>();
            // Only entries whose FreeAgent is true are considered, in the order they have in
            // DraftRankedPlayers, which is the order the result keeps when no sort case matches.
            foreach (var drp in DraftRoomVM.DraftRankedPlayers.FindAll(dfap => dfap.FreeAgent == true))
            {

                // Find returns null only when no rostered player shares this PlayerID, so rostered
                // players are dropped even while still flagged as free agents.
                if (DraftRoomVM.RosteredPlayers.Find(p => p.PlayerID == drp.PlayerID) == null)
                {
                    // A null or empty search keeps everyone; otherwise both sides are lowercased
                    // and a substring match is enough, so "smi" keeps "John Smith".
                    if (String.IsNullOrEmpty(this.PlayerSearchText) || 
                        (drp.FullNameForSearch.ToLower().IndexOf(this.PlayerSearchText.ToLower()) != -1))
                    {
                        //enforce position filter (if one applies)
                        if ((this.filterByPositionList.Contains("FLEX") && (drp.Position == "RB" || drp.Position == "WR" || drp.Position == "TE"))
                        || (this.filterByPositionList.Count <= 0 || this.filterByPositionList.Contains(drp.Position)))
                        {
                            //enforce max drafted at position
                            if (this.isPositionMaxReachedOnTeam(positionCode:drp.Position) == false)
                            {
                                //if there is a Position Min count and it has not been met, ensure only players from that position can be available in the player pool
                                if (this.PositionsRequireImmediateFillingToMeetMinimumRequirements == false || this.doesPositionRequireDraftingToReachMin(positionCode: drp.Position))
                                {
                                    // Queue membership is matched by PlayerID against DraftQueue,
                                    // and the flag, style and icon are set on both branches so
                                    // stale values from a previous call are overwritten.
                                    if (DraftQueue.Any(p => p.PlayerID == drp.PlayerID))
                                    {
                                        drp.Queued = true;
                                        drp.QueueButtonLabel = "Queue";
                                        // The style is looked up by resource key; `as` yields null
                                        // instead of throwing if that entry is not a Style.
                                        drp.QueueButtonStyle = Xamarin.Forms.Application.Current.Resources["GreenOutlineButtonThick"] as Xamarin.Forms.Style;
                                        // The icon variant follows the app theme in effect at the
                                        // time of this call.
                                        drp.QueueButtonImageFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Queue_Active_Dark.png" : "fl_icon_Queue_Active_Light.png";                                    
                                    }
                                    else
                                    {
                                        drp.Queued = false;
                                        drp.QueueButtonLabel = "Queue";
                                        drp.QueueButtonStyle = Xamarin.Forms.Application.Current.Resources["BlueOutlineButton"] as Xamarin.Forms.Style;
                                        drp.QueueButtonImageFile = Application.Current.RequestedTheme == OSAppTheme.Dark ? "fl_icon_Queue_Dark.png" : "fl_icon_Queue_Light.png";                                    
                                    }
                                    // Only players that passed every nested check above reach this
                                    // line.
                                    filteredPlayerPool.Add(drp);
                                }
                                
                            }
                        }
                        
                    }
                }
            }
            // ToList forces the lambda to run for each player; the returned list is discarded,
            // since the point is setting DarkMode on the items themselves.
            filteredPlayerPool.Select(c => {
                c.DarkMode = Application.Current.RequestedTheme == OSAppTheme.Dark;
                return c;
            }).ToList();
            // Same pattern, stamping App.nflWeek onto every kept player.
            filteredPlayerPool.Select(c => {
                c.NFLWeek = App.nflWeek;
                return c;
            }).ToList();

            // Any sortOrder other than exactly "asc", including null, takes the descending branch.
            if (this.sortOrder == "asc")
            {
                // sortColumn must be non-null because ToLower is called on it; an unrecognised
                // column leaves the filtered order unchanged.
                switch (this.sortColumn.ToLower())
                {
                    case "rank":
                        // OrderBy is stable and ties fall back to ascending ADP. For example, two
                        // players ranked 5 with ADP 12.3 and 8.1 come out with the 8.1 player
                        // first.
                        filteredPlayerPool = filteredPlayerPool.OrderBy(p => p.Rank).ThenBy(p => p.ADP).ToList();
                        break;
                    case "adp":
                        // List.Sort sorts in place and is not stable, and it has no tiebreaker, so
                        // players with equal ADP may appear in any order.
                        filteredPlayerPool.Sort((x, y) => x.ADP.CompareTo(y.ADP));
                        break;
                    case "ownperc":
                        filteredPlayerPool = filteredPlayerPool.OrderBy(p => p.OwnedPercentage).ThenBy(p => p.ADP).ToList();
                        break;
                    case "byeweek":
                        filteredPlayerPool = filteredPlayerPool.OrderBy(p => p.ByeWeek).ThenBy(p => p.ADP).ToList();
                        break;
                    case "fp":
                        filteredPlayerPool = filteredPlayerPool.OrderBy(p => p.TotalFP).ThenBy(p => p.ADP).ToList();
                        break;
                    case "avgfp":
                        filteredPlayerPool = filteredPlayerPool.OrderBy(p => p.AvgFP).ThenBy(p => p.ADP).ToList();
                        break;
                    case "playername":
                        // String CompareTo uses culture-sensitive comparison of the names.
                        filteredPlayerPool.Sort((x, y) => x.FirstInitialAndLastName.CompareTo(y.FirstInitialAndLastName));
                        break;
                    case "payds":
                        filteredPlayerPool.Sort((x, y) => x.PassingYards.CompareTo(y.PassingYards));
                        break;
                    case "patds":
                        filteredPlayerPool.Sort((x, y) => x.PassingTDs.CompareTo(y.PassingTDs));
                        break;
                    case "paint":
                        filteredPlayerPool.Sort((x, y) => x.PassesIntercepted.CompareTo(y.PassesIntercepted));
                        break;
                    case "ruyds":
                        filteredPlayerPool.Sort((x, y) => x.RushingYards.CompareTo(y.RushingYards));
                        break;
                    case "rutds":
                        filteredPlayerPool.Sort((x, y) => x.RushingTDs.CompareTo(y.RushingTDs));
                        break;
                    case "recpt":
                        filteredPlayerPool.Sort((x, y) => x.Receptions.CompareTo(y.Receptions));
                        break;
                    case "recyds":
                        filteredPlayerPool.Sort((x, y) => x.ReceivingYards.CompareTo(y.ReceivingYards));
                        break;
                    case "rectds":
                        filteredPlayerPool.Sort((x, y) => x.ReceivingTDs.CompareTo(y.ReceivingTDs));
                        break;
                    case "projfp":
                        filteredPlayerPool.Sort((x, y) => x.ProjectedFP.CompareTo(y.ProjectedFP));
                        break;
                }
            }
            else
            {
                switch (this.sortColumn.ToLower())
                {
                    case "rank":
                        // Only the primary key is reversed; ties on Rank still order by ascending
                        // ADP.
                        filteredPlayerPool = filteredPlayerPool.OrderByDescending(p => p.Rank).ThenBy(p => p.ADP).ToList();
                        break;
                    case "adp":
                        // Swapping x and y in the comparison gives the descending order.
                        filteredPlayerPool.Sort((x, y) => y.ADP.CompareTo(x.ADP));
                        break;
                    case "ownperc":
                        filteredPlayerPool = filteredPlayerPool.OrderByDescending(p => p.OwnedPercentage).ThenBy(p => p.ADP).ToList();
                        break;
                    case "byeweek":
                        filteredPlayerPool = filteredPlayerPool.OrderByDescending(p => p.ByeWeek).ThenBy(p => p.ADP).ToList();
                        break;
                    case "fp":
                        filteredPlayerPool = filteredPlayerPool.OrderByDescending(p => p.TotalFP).ThenBy(p => p.ADP).ToList();
                        break;
                    case "avgfp":
                        filteredPlayerPool = filteredPlayerPool.OrderByDescending(p => p.AvgFP).ThenBy(p => p.ADP).ToList();
                        break;
                    case "playername":
                        filteredPlayerPool.Sort((x, y) => y.FirstInitialAndLastName.CompareTo(x.FirstInitialAndLastName));
                        break;
                    case "payds":
                        filteredPlayerPool.Sort((x, y) => y.PassingYards.CompareTo(x.PassingYards));
                        break;
                    case "patds":
                        filteredPlayerPool.Sort((x, y) => y.PassingTDs.CompareTo(x.PassingTDs));
                        break;
                    case "paint":
                        filteredPlayerPool.Sort((x, y) => y.PassesIntercepted.CompareTo(x.PassesIntercepted));
                        break;
                    case "ruyds":
                        filteredPlayerPool.Sort((x, y) => y.RushingYards.CompareTo(x.RushingYards));
                        break;
                    case "rutds":
                        filteredPlayerPool.Sort((x, y) => y.RushingTDs.CompareTo(x.RushingTDs));
                        break;
                    case "recpt":
                        filteredPlayerPool.Sort((x, y) => y.Receptions.CompareTo(x.Receptions));
                        break;
                    case "recyds":
                        filteredPlayerPool.Sort((x, y) => y.ReceivingYards.CompareTo(x.ReceivingYards));
                        break;
                    case "rectds":
                        filteredPlayerPool.Sort((x, y) => y.ReceivingTDs.CompareTo(x.ReceivingTDs));
                        break;
                    case "projfp":
                        filteredPlayerPool.Sort((x, y) => y.ProjectedFP.CompareTo(x.ProjectedFP));
                        break;
                }
            }
            // ReplaceRange swaps the collection's whole contents in one operation rather than
            // adding items one by one.
            this.FilteredPlayerPool.ReplaceRange(filteredPlayerPool);

        }


        /// <summary>
        /// Returns false when there are no roster settings or no entry for the position, so those
        /// players are never hidden by a maximum. For example, with max 2 and 2 drafted it returns
        /// true and the player is filtered out.
        /// </summary>
        private bool isPositionMaxReachedOnTeam(string positionCode)
        {
            if (this.TeamRosterSettings == null)
            {
                return false;
            }
            var teamRosterInfo = this.TeamRosterSettings.Find(trs => trs.Position == positionCode);
            if (teamRosterInfo == null)
            {
                return false;
            }
            return (teamRosterInfo.NumPlayersDraftedAtPosition >= teamRosterInfo.MaxAllowedAtPosition);
        }

        /// <summary>
        /// Used only while minimums must be filled. It returns true when drafted &lt; min; for
        /// example, with min 1 and 0 drafted that position stays visible.
        /// </summary>
        private bool doesPositionRequireDraftingToReachMin(string positionCode)
        {
            if (this.TeamRosterSettings == null)
            {
                // With no roster settings this returns false, so under minimum enforcement every
                // player is excluded.
                return false;
            }
            var teamRosterInfo = this.TeamRosterSettings.Find(trs => trs.Position == positionCode);
            if (teamRosterInfo == null) {
                // A position without a settings entry counts as still needing players, so its
                // players remain in the pool during minimum enforcement.
                return true;
            }
            return (teamRosterInfo.NumPlayersDraftedAtPosition < teamRosterInfo.MinRequiredAtPosition);


        }


    }
}
