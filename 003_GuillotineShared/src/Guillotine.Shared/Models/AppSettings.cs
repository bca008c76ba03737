/*
 * Defines a settings row stored through sqlite-net: Id is an auto-incremented primary key, and
 * every new instance starts with the same fixed SessionID.
 */
using SQLite;

namespace Guillotine.Shared.Models
{
    public class AppSettings
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string SessionID { get; set; }

        public AppSettings()
        {
            SessionID = "ABC123";
        }
	}
}
