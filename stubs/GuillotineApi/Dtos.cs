// Stand-in for the Guillotine backend (not served here): wire copies of the three Guillotine.Shared models whose
// construction needs the app's resources (a Style field read from Application.Current), which no app provides here.
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GuillotineApi
{
    // Guillotine.Shared.Models.FreeAgentForPickup on the wire.
    public sealed class FreeAgentDto
    {
        public string PlayerID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Position { get; set; }
        public string NFLTeam { get; set; }
        public string NextGameOpponent { get; set; }
        public string NextGameKickoff { get; set; }
        public int ByeWeek { get; set; }
        public decimal ADP { get; set; }
        public decimal ProjectedFantasyPoints { get; set; }
        public int PositionRank { get; set; }
        public int OpponentPositionRank { get; set; }
        public decimal StartingPercentage { get; set; }
        public decimal OwnedPercentage { get; set; }
        public decimal AvgFP { get; set; }
        public decimal LastWeekFP { get; set; }
        public string InjuryStatus { get; set; }
        public bool RecentNews { get; set; }
        public bool IsFreeAgent { get; set; }
        public bool FAABOpen { get; set; }
        public bool FCFSOpen { get; set; }
        public string HeadshotFileNameAndExtension { get; set; } = "";
    }

    // Guillotine.Shared.Models.DraftRoomMobileVM_QueuedPlayer on the wire.
    public sealed class QueuedPlayerDto
    {
        public int Rank { get; set; }
        public string PlayerID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Position { get; set; }
        public string NFLTeam { get; set; }
        public int ByeWeek { get; set; }
        public string InjuryStatus { get; set; }
        public string HeadshotFileNameAndExtension { get; set; } = "";
        public decimal ADP { get; set; }
        public decimal ProjectedFP { get; set; }
        public bool ShowDraftButton { get; set; }
        public bool ShowRemoveButton { get; set; }
        public bool ShowUpButton { get; set; }
        public bool ShowDownButton { get; set; }
    }

    // Guillotine.Shared.Models.DraftRoomMobileVM_RankedPlayer on the wire.
    public sealed class RankedPlayerDto
    {
        public int NFLWeek { get; set; }
        public int Rank { get; set; }
        public decimal ADP { get; set; }
        public string PlayerID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Position { get; set; }
        public string NFLTeam { get; set; }
        public int ByeWeek { get; set; }
        public decimal OwnedPercentage { get; set; }
        public decimal StartPercentage { get; set; }
        public decimal ProjectedFP { get; set; }
        public decimal TotalFP { get; set; }
        public decimal AvgFP { get; set; }
        public decimal LastWeekFP { get; set; }
        public bool Rookie { get; set; }
        public bool FreeAgent { get; set; }
        public string InjuryStatus { get; set; }
        public bool RecentNews { get; set; }
        public string HeadshotFileNameAndExtension { get; set; } = "";
        public bool ShowDraftButton { get; set; }
        public bool ShowQueueButton { get; set; }
        public string QueueButtonLabel { get; set; } = "";
        public string QueueButtonImageFile { get; set; } = "";
        public bool Queued { get; set; }
    }

    public static class Wire
    {
        static readonly JsonSerializer Serializer = JsonSerializer.Create(Json.Settings);

        public static JToken From(object value) => value == null ? JValue.CreateNull() : JToken.FromObject(value, Serializer);

        // The model as JSON with some of its properties replaced (e.g. lists of the DTOs above).
        public static JObject With(object model, params (string Name, object Value)[] replacements)
        {
            var o = (JObject)From(model);
            foreach (var (name, value) in replacements)
                o[name] = From(value);
            return o;
        }
    }
}
