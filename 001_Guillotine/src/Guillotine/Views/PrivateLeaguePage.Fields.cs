using Xamarin.Forms;

namespace Guillotine.Views
{
    // The x:Name fields that BuildLeagueCreationLayout (the page's view, built in C#) assigns; no .xaml of the page is in the tree to declare them.
    public partial class PrivateLeaguePage
    {
        private ActivityIndicator ActivityIndicator;
        private Picker ExpectedNumberOfTeamsPicker;
        private Picker StartWeekPicker;
        private Picker DraftSpeedPicker;
        private DatePicker DraftStartDatePicker;
        private Picker DraftStartTimePicker;
    }
}
