/*
 * Holds three fixed lookup lists as static properties: game modes, playoff formats and draft
 * speeds. Each list is built on first access and cached, so every later read returns the same
 * collection instance. In each list the entry numbered 0 is the catch-all "ALL ..." choice, and
 * the rest pair a number with an upper-case label.
 */
using Guillotine.Shared.Models;
using MvvmHelpers;

namespace Guillotine.Models
{
    public class GlobalModels
    {
        #region Game Modes
        static ObservableRangeCollection<Lookup> _gameModes;
        /// <summary>
        /// Because the instance is shared, items a caller adds or removes are seen by every other
        /// user of GameModes.
        /// </summary>
        public static ObservableRangeCollection<Lookup> GameModes
        {
            get
            {
                if (_gameModes == null)
                {
                    _gameModes = new ObservableRangeCollection<Lookup>();
                    _gameModes.Add(new Lookup(0, "ALL LEAGUE TYPES"));
                    _gameModes.Add(new Lookup(1, "CLASSIC"));
                    _gameModes.Add(new Lookup(2, "BEST BALL"));
                    _gameModes.Add(new Lookup(3, "OPTIMAL LINEUP"));
                    _gameModes.Add(new Lookup(202, "SUPER CHOP"));
                }

                return _gameModes;
            }
        }
        #endregion

        #region Playoff Formats
        static ObservableRangeCollection<Lookup> _playoffFormats;
        public static ObservableRangeCollection<Lookup> PlayoffFormats
        {
            get
            {
                if (_playoffFormats == null)
                {
                    _playoffFormats = new ObservableRangeCollection<Lookup>();
                    _playoffFormats.Add(new Lookup(0, "ALL PLAYOFF FORMATS"));
                    // The numbers are not in order here: 201 comes before 200, so display order
                    // follows insertion, not the number.
                    _playoffFormats.Add(new Lookup(201, "LAST MAN STANDING"));
                    _playoffFormats.Add(new Lookup(200, "FINAL FOUR"));
                }

                return _playoffFormats;
            }
        }
        #endregion

        #region Draft Speeds
        static ObservableRangeCollection<Lookup> _DraftSpeeds;
        public static ObservableRangeCollection<Lookup> DraftSpeeds
        {
            get
            {
                if (_DraftSpeeds == null)
                {
                    _DraftSpeeds = new ObservableRangeCollection<Lookup>();
                    _DraftSpeeds.Add(new Lookup(0, "ALL SPEEDS"));
                    // Draft speed numbers are seconds, matching the labels: 3600 is one hour, and
                    // 21600 = 6 × 3600 is six hours.
                    _DraftSpeeds.Add(new Lookup(60, "60 SECONDS"));
                    _DraftSpeeds.Add(new Lookup(3600, "1 HOUR"));
                    _DraftSpeeds.Add(new Lookup(7200, "2 HOURS"));
                    _DraftSpeeds.Add(new Lookup(21600, "6 HOURS"));

                }

                return _DraftSpeeds;
            }
        }
        #endregion
    }
}
