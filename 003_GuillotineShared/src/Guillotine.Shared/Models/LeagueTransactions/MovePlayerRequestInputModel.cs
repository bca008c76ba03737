/*
 * Holds an LTUID plus a source and a destination reference string for moving a player. It has no
 * session ID field, and the constructor sets all three values.
 */
namespace Guillotine.Shared.Models
{
    public class MovePlayerRequestInputModel
    {
        public string LTUID { get; set; }

        public string SourceReferenceInfo { get; set; }

        public string DestinationReferenceInfo { get; set; }

        public MovePlayerRequestInputModel(string ltuid, string sourceReferenceInfo, string destinationReferenceInfo)
        {
            LTUID = ltuid;
            SourceReferenceInfo = sourceReferenceInfo;
            DestinationReferenceInfo = destinationReferenceInfo;
        }
    }
}
