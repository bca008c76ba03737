/*
 * Draft states; NotStarted is zero and so is the default value.
 */
namespace Guillotine.Shared.Models
{
    public enum DraftCurrentState
    {
        NotStarted = 0,
        InProgress = 1,
        Paused = 2,
        Complete = 3,
        PausedOvernight = 4
    }
}
