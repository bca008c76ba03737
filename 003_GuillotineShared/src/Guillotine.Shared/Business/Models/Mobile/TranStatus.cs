/*
 * Names the integer status codes for account transactions, which other classes compare against
 * their StatusID fields.
 */
namespace Guillotine.Shared.Models
{
    public class TranStatus
    {
        public const int Pending = 1;
        public const int Completed = 2;
        public const int Credit = 3;
    }
}
