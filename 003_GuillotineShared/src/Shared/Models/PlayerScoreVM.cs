/*
 * PlayerScoreVM holds one fantasy player's game context and stat counters, and turns them into
 * display text, colors and a Xamarin.Forms stats view. Plain auto-properties carry identity,
 * matchup and game-state data. The stat counters use backing fields and raise PropertyChanged, so
 * labels bound to them refresh when a stat changes. GeneratePlayerStatsView creates labels bound
 * by property-name strings, so those labels show values only once a BindingContext that exposes
 * these names is set on them or on an ancestor. Most display members read
 * Application.Current.Resources by key, so they need a running application whose resources hold
 * those keys.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
    /// <summary>
    /// View model for one player's line in a scoring list; INotifyPropertyChanged covers only the
    /// stat counters below, not the identity or game fields.
    /// </summary>
    public class PlayerScoreVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the notifying stat properties; PassAtt and PassIntcp have no field
        /// here because they are plain auto-properties.
        /// </summary>
        int recpTD, passYds, passTD, rushTD, recpNo, recpYds;
        int rushYds, fumblesLost, pass2PtConversions, rush2PtConversions, recp2PtConversions, interceptionTDs, kickoffReturnTDs, puntReturnTDs, fumbleRecoveryTDs;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name; the name must match the property exactly, or
        /// bindings on that property will not refresh.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public string TeamLogoSourceFilename
        {
            // NFLTeam must be non-null, because Trim is called on it; for example " NE " gives
            // "logo_NE.png".
            get { return "logo_" + this.NFLTeam.Trim() + ".png"; }
        }
        /// <summary>
        /// These auto-properties do not raise PropertyChanged, so a change made after a view has
        /// bound to them is not pushed to that view.
        /// </summary>
        public int Status { get; set; }
        public string StartingSlot { get; set; }
        public string PlayerID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string StatSummaryText { get; set; }
        public string Position { get; set; }
        public string NFLTeam { get; set; }
        public string HomeTeam { get; set; }
        public string Visitor { get; set; }
        public int HomeScore { get; set; }
        public int VisitorScore { get; set; }
        public string GameStatus { get; set; }
        public decimal Points { get; set; }        
        public string HeadshotFileNameAndExtension { get; set; }
        public int PlayerMinutesRemaining { get; set; }
        public bool MatchCompleted { get; set; }
        public bool MatchStarted { get; set; }
        public decimal ProjectedFantasyPoints { get; set; }

        #region UI Elements

        /// <summary>
        /// Builds the matchup line, with team codes in the gray resource color and scores in the
        /// default color. MatchCompleted is checked first, so it wins if both flags are true. The
        /// completed and started branches produce the same spans: Visitor "DAL" 17 and HomeTeam
        /// "NYG" 20 give "DAL 17 NYG 20". Before kickoff the scores are left out, giving "DAL @
        /// NYG". A new FormattedString is built on every get.
        /// </summary>
        public FormattedString FormattedPlayerScoring
        {
            get
            {
                FormattedString styledText = new FormattedString();
                if (this.MatchCompleted)
                {
                    styledText.Spans.Add(new Span() { Text = this.Visitor, FontSize = 11, TextColor = (Color)Application.Current.Resources["SystemGrayLight"] });
                    styledText.Spans.Add(new Span() { Text = " " + this.VisitorScore.ToString() + " ", FontSize = 11 });
                    styledText.Spans.Add(new Span() { Text = this.HomeTeam, FontSize = 11, TextColor = (Color)Application.Current.Resources["SystemGrayLight"] });
                    styledText.Spans.Add(new Span() { Text = " " + this.HomeScore.ToString(), FontSize = 11 });
                }
                else if (this.MatchStarted)
                {
                    styledText.Spans.Add(new Span() { Text = this.Visitor, FontSize = 11, TextColor = (Color)Application.Current.Resources["SystemGrayLight"] });
                    styledText.Spans.Add(new Span() { Text = " " + this.VisitorScore.ToString() + " ", FontSize = 11 });
                    styledText.Spans.Add(new Span() { Text = this.HomeTeam, FontSize = 11, TextColor = (Color)Application.Current.Resources["SystemGrayLight"] });
                    styledText.Spans.Add(new Span() { Text = " " + this.HomeScore.ToString(), FontSize = 11 });
                }
                else
                {
                    styledText.Spans.Add(new Span() { Text = this.Visitor, FontSize = 11, TextColor = (Color)Application.Current.Resources["SystemGrayLight"] });
                    styledText.Spans.Add(new Span() { Text = " @ ", FontSize = 11 });
                    styledText.Spans.Add(new Span() { Text = this.HomeTeam, FontSize = 11, TextColor = (Color)Application.Current.Resources["SystemGrayLight"] });
                }                
                return styledText;
            }
        }
        /// <summary>
        /// Builds the status line next to the matchup: "Final" when the match is completed, quarter
        /// and minutes while it is in progress, and the projection before kickoff.
        /// </summary>
        public FormattedString FormattedAdditionalPlayerScoring
        {
            get
            {
                FormattedString styledText = new FormattedString();
                if (this.MatchCompleted)
                {
                    styledText.Spans.Add(new Span() { Text = "Final", FontSize = 11, TextColor = (Color)Application.Current.Resources["SystemGrayLight"] });
                }
                else if (this.MatchStarted)
                {
                    // Derives the quarter from game minutes left, 15 per quarter. With 60 left,
                    // Max(59,0)/15 = 3, giving Q1. With 45 left, 44/15 = 2, giving Q2. With 15
                    // left, 14/15 = 0, giving Q4. With 0 left, Max(-1,0) = 0, also Q4. Subtracting
                    // 1 first keeps a quarter boundary such as 45 in the earlier quarter.
                    styledText.Spans.Add(new Span() { Text = "Q" + (4 - Math.Max(this.PlayerMinutesRemaining - 1, 0) / 15) + " ", FontSize = 11});
                    styledText.Spans.Add(new Span() { Text = this.PlayerMinutesRemaining.ToString(), FontSize = 11, TextColor = (Color)Application.Current.Resources["SystemGrayLight"] });
                }
                else
                {
                    styledText.Spans.Add(new Span() { Text = "PROJ ", FontSize = 11 });
                    // F2 always prints two decimals, for example 12.5 becomes "12.50", using the
                    // current culture's decimal separator.
                    styledText.Spans.Add(new Span() { Text = this.ProjectedFantasyPoints.ToString("F2"), FontSize = 11, TextColor = (Color)Application.Current.Resources["SystemGrayLight"] });
                }
                return styledText;
            }
        }
        /// <summary>
        /// Builds a fresh horizontal row of caption/value pairs on every get. The order depends on
        /// Position: QB lists passing first, RB lists rushing then receiving, and every other
        /// position lists receiving first. A threshold of -1 shows the stat whenever it is zero or
        /// more, while 0 shows it only when it is positive.
        /// </summary>
        public View GeneratePlayerStatsView
        {
            get
            {
                StackLayout view = new StackLayout()
                {
                    Spacing = 10,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal
                };
                
                // Position is compared exactly and case-sensitively, so a value such as "qb" falls
                // through to the receiver-style layout.
                if (this.Position == "QB")
                {
                    CreateLabelInfo(view, this.PassYds, -1, "PaYd", "PassYds");
                    CreateLabelInfo(view, this.PassTD, -1, "PaTD", "PassTD");
                    CreateLabelInfo(view, this.Pass2PtConversions, 0, "Pa2Pt", "Pass2PtConversions");
                    CreateLabelInfo(view, this.InterceptionTDs, 0, "Int", "InterceptionTDs");
                    CreateLabelInfo(view, this.RushYds, -1, "RuYd", "RushYds");
                    CreateLabelInfo(view, this.RushTD, -1, "RuTD", "RushTD");
                    CreateLabelInfo(view, this.Rush2PtConversions, 0, "Ru2Pt", "Rush2PtConversions");                    
                    CreateLabelInfo(view, this.RecpYds, 0, "ReYd", "RecpYds");
                    CreateLabelInfo(view, this.RecpTD, 0, "ReTD", "RecpTD");
                    CreateLabelInfo(view, this.RecpNo, 0, "Rec", "RecpNo");
                    CreateLabelInfo(view, this.Recp2PtConversions, 0, "Rec2Pt", "Recp2PtConversions");
                    CreateLabelInfo(view, this.FumblesLost, 0, "Fmb", "FumblesLost");
                    CreateLabelInfo(view, this.KickoffReturnTDs, 0, "KOTD", "KickoffReturnTDs");
                    CreateLabelInfo(view, this.PuntReturnTDs, 0, "PuTD", "PuntReturnTDs");
                    CreateLabelInfo(view, this.FumbleRecoveryTDs, 0, "FmbTD", "FumbleRecoveryTDs");
                }
                else if (this.Position == "RB")
                {
                    CreateLabelInfo(view, this.RushYds, -1, "RuYd", "RushYds");
                    CreateLabelInfo(view, this.RushTD, -1, "RuTD", "RushTD");
                    CreateLabelInfo(view, this.Rush2PtConversions, 0, "Ru2Pt", "Rush2PtConversions");
                    CreateLabelInfo(view, this.RecpYds, -1, "ReYd", "RecpYds");
                    CreateLabelInfo(view, this.RecpTD, -1, "ReTD", "RecpTD");
                    CreateLabelInfo(view, this.RecpNo, -1, "Rec", "RecpNo");
                    CreateLabelInfo(view, this.Recp2PtConversions, 0, "Rec2Pt", "Recp2PtConversions");
                    CreateLabelInfo(view, this.FumblesLost, 0, "Fmb", "FumblesLost");
                    CreateLabelInfo(view, this.PassYds, 0, "PaYd", "PassYds");
                    CreateLabelInfo(view, this.PassTD, 0, "PaTD", "PassTD");
                    CreateLabelInfo(view, this.Pass2PtConversions, 0, "Pa2Pt", "Pass2PtConversions");
                    CreateLabelInfo(view, this.InterceptionTDs, 0, "Int", "InterceptionTDs");
                    CreateLabelInfo(view, this.KickoffReturnTDs, 0, "KOTD", "KickoffReturnTDs");
                    CreateLabelInfo(view, this.PuntReturnTDs, 0, "PuTD", "PuntReturnTDs");
                    CreateLabelInfo(view, this.FumbleRecoveryTDs, 0, "FmbTD", "FumbleRecoveryTDs");
                }
                else
                {
                    CreateLabelInfo(view, this.RecpYds, -1, "ReYd", "RecpYds");
                    CreateLabelInfo(view, this.RecpTD, -1, "ReTD", "RecpTD");
                    CreateLabelInfo(view, this.RecpNo, -1, "Rec", "RecpNo");
                    CreateLabelInfo(view, this.Recp2PtConversions, 0, "Rec2Pt", "Recp2PtConversions");
                    CreateLabelInfo(view, this.RushYds, -1, "RuYd", "RushYds");
                    CreateLabelInfo(view, this.RushTD, -1, "RuTD", "RushTD");
                    CreateLabelInfo(view, this.Rush2PtConversions, 0, "Ru2Pt", "Rush2PtConversions");
                    CreateLabelInfo(view, this.FumblesLost, 0, "Fmb", "FumblesLost");
                    CreateLabelInfo(view, this.PassYds, 0, "PaYd", "PassYds");
                    CreateLabelInfo(view, this.PassTD, 0, "PaTD", "PassTD");
                    CreateLabelInfo(view, this.Pass2PtConversions, 0, "Pa2Pt", "Pass2PtConversions");
                    CreateLabelInfo(view, this.InterceptionTDs, 0, "Int", "InterceptionTDs");
                    CreateLabelInfo(view, this.KickoffReturnTDs, 0, "KOTD", "KickoffReturnTDs");
                    CreateLabelInfo(view, this.PuntReturnTDs, 0, "PuTD", "PuntReturnTDs");
                    CreateLabelInfo(view, this.FumbleRecoveryTDs, 0, "FmbTD", "FumbleRecoveryTDs");
                }
                                          
                return view;
            }
        }
        /// <summary>
        /// Adds one caption-over-value column only if value exceeds displayLargerThan. The check
        /// uses the value at build time, while the number shown comes from the binding. A stat that
        /// was filtered out and later becomes positive therefore gets no column until the view is
        /// generated again.
        /// </summary>
        private void CreateLabelInfo(StackLayout stackLayout, int value, int displayLargerThan, string labelText, string bindingPath)
        {
            if (value > displayLargerThan)
            {
                StackLayout innerStackLayout = new StackLayout()
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Start
                };
                // The caption color is picked once, from the app theme at creation, so a later
                // theme switch does not recolor labels that already exist.
                Label label1 = new Label()
                {
                    Text = labelText,
                    FontSize = 11,
                    TextColor = Application.Current.RequestedTheme == OSAppTheme.Dark  ? (Color)Application.Current.Resources["SystemGrayDark"] : (Color)Application.Current.Resources["SystemGrayLight"]
                };
                Label label2 = new Label()
                {
                    FontSize = 13,
                    Margin = new Thickness(0, -1, 0, 0),
                };
                // bindingPath names a stat property; it resolves against the BindingContext this
                // label inherits, not against this instance directly.
                label2.SetBinding(Label.TextProperty, bindingPath);

                innerStackLayout.Children.Add(label1);
                innerStackLayout.Children.Add((label2));
                stackLayout.Children.Add(innerStackLayout);
            }
        }
        public Color StartingSlotColor
        {
            // Builds the resource key from the trimmed, upper-cased slot: " wr " looks up
            // "PositionWR". StartingSlot must be non-null and the key must exist in the resources.
            get { return (Color)Application.Current.Resources["Position" + this.StartingSlot.Trim().ToUpper()]; }
        }
        public Color PositionColor
        {
            get
            {
                // Exact, case-sensitive match on the raw Position; any value outside the six
                // listed falls back to black instead of reading a resource.
                switch (this.Position)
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
                    default: return Color.Black;
                }
            }
        }
        /// <summary>
        /// The folder and the trimmed file name are joined with no separator added;
        /// HeadshotFileNameAndExtension must be non-null.
        /// </summary>
        public string HeadshotImageUrl => SiteSettings.PlayerHeadshotsFolder + HeadshotFileNameAndExtension.Trim();

        public string FirstInitialAndLastName
        {
            get
            {
                // An empty or null first name gives just LastName; otherwise "Tom" and "Brady"
                // give "T. Brady".
                if (string.IsNullOrEmpty(FirstName))
                    return LastName;
                return FirstName.Substring(0, 1) + ". " + LastName;
            }
        }
        public string FirstInitialAndLastNameAndNFLTeam
        {
            get
            {
                // When FirstName is empty this returns LastName alone, so the team is left out in
                // that case as well.
                if (string.IsNullOrEmpty(FirstName))
                    return LastName;
                return FirstName.Substring(0, 1) + ". " + LastName + " " + NFLTeam;
            }
        }
        public string Opponent
        {
            get
            {
                // Exact string comparison: if the player's team is the home team, the visitor code
                // is shown bare, otherwise the result is "@" plus the home code. Any difference in
                // case or padding takes the away branch.
                if (NFLTeam == HomeTeam)
                    return Visitor;
                else
                    return "@" + HomeTeam;
            }
        }
        public string GameScore
        {
            // Plain-text form of the in-game matchup, for example "DAL 17 NYG 20", with no styling
            // and no game-state check.
            get { return Visitor + " " + VisitorScore.ToString() + " " + HomeTeam + " " + HomeScore.ToString(); } 
        }

        #endregion

        /// <summary>
        /// Each stat setter raises PropertyChanged under its own name, and those names are the
        /// bindingPath strings that CreateLabelInfo uses. They notify even when the new value
        /// equals the old one.
        /// </summary>
        public int RecpTD
        {
            get { return recpTD; }
            set { recpTD = value; OnPropertyChanged("RecpTD"); }
        }
        public int PassYds
        {
            get { return passYds; }
            set { passYds = value; OnPropertyChanged("PassYds"); }
        }
        public int PassTD
        {
            get { return passTD; }
            set { passTD = value; OnPropertyChanged("PassTD"); }
        }
        public int RushTD
        {
            get { return rushTD; }
            set { rushTD = value; OnPropertyChanged("RushTD"); }
        }
        public int RecpNo
        {
            get { return recpNo; }
            set { recpNo = value; OnPropertyChanged("RecpNo"); }
        }
        public int RecpYds
        {
            get { return recpYds; }
            set { recpYds = value; OnPropertyChanged("RecpYds"); }
        }

        public int RushYds { get { return rushYds; } set { rushYds = value; OnPropertyChanged("RushYds"); } }
        /// <summary>
        /// PassAtt and PassIntcp do not notify and are not shown in GeneratePlayerStatsView.
        /// </summary>
        public int PassAtt { get; set; }
        public int PassIntcp { get; set; }
        public int FumblesLost { get { return fumblesLost; } set { fumblesLost = value; OnPropertyChanged("FumblesLost"); } }

        /// <summary>
        /// Renaming any of these properties also requires changing the matching string literal here
        /// and in GeneratePlayerStatsView, or the bound labels will stay blank.
        /// </summary>
        public int Pass2PtConversions { get { return pass2PtConversions; } set { pass2PtConversions = value; OnPropertyChanged("Pass2PtConversions"); } }
        public int Rush2PtConversions { get { return rush2PtConversions; } set { rush2PtConversions = value; OnPropertyChanged("Rush2PtConversions"); } }
        public int Recp2PtConversions { get { return recp2PtConversions; } set { recp2PtConversions = value; OnPropertyChanged("Recp2PtConversions"); } }
        public int InterceptionTDs { get { return interceptionTDs; } set { interceptionTDs = value; OnPropertyChanged("InterceptionTDs"); } }
        public int KickoffReturnTDs { get { return kickoffReturnTDs; } set { kickoffReturnTDs = value; OnPropertyChanged("KickoffReturnTDs"); } }
        public int PuntReturnTDs { get { return puntReturnTDs; } set { puntReturnTDs = value; OnPropertyChanged("PuntReturnTDs"); } }
        public int FumbleRecoveryTDs { get { return fumbleRecoveryTDs; } set { fumbleRecoveryTDs = value; OnPropertyChanged("FumbleRecoveryTDs"); } }
    }
}
