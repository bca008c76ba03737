/*
 * Pairs a position with the number of players drafted there, its allowed maximum and its required
 * minimum.
 */
namespace Guillotine.Shared.Models
{
    public class TeamRosterComposition
    {
        public string Position { get; set; }
        public int NumPlayersDraftedAtPosition { get; set; }
        public int MaxAllowedAtPosition { get; set; }
        public int MinRequiredAtPosition { get; set; }

        public TeamRosterComposition()
        {
        }

        /// <summary>
        /// Arguments are stored in the given order, maximum before minimum; swapping them at a call
        /// site still compiles but stores the wrong limits.
        /// </summary>
        public TeamRosterComposition(string position, int numPlayersDraftedAtPosition, int maxAllowedAtPosition, int minRequiredAtPosition)
        {
            this.Position = position;
            this.NumPlayersDraftedAtPosition = numPlayersDraftedAtPosition;
            this.MaxAllowedAtPosition = maxAllowedAtPosition;
            this.MinRequiredAtPosition = minRequiredAtPosition;
        }
    }
}
