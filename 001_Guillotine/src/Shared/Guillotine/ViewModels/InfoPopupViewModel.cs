/*
 * Holds the text for an informational popup: a title, two headers and two body strings. Each one
 * raises change notification when assigned, and none is assigned within this class, so all stay
 * null until set from outside. Appearing and Disappearing do nothing; Close pops the popup through
 * NavigationUtility.
 */
using Guillotine.Services;
using Guillotine.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Guillotine.ViewModels
{
    public class InfoPopupLeagueFormatViewModel : ViewModelBase
    {
        private string titleText;
        public string TitleText { get => titleText; set => SetProperty(ref titleText, value); }

        private string header1;
        public string Header1 { get => header1; set => SetProperty(ref header1, value); }

        private string header2;
        public string Header2 { get => header2; set => SetProperty(ref header2, value); }

        private string body1;
        public string Body1 { get => body1; set => SetProperty(ref body1, value); }

        private string body2;
        public string Body2 { get => body2; set => SetProperty(ref body2, value); }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand CloseCommand { get; }

        public InfoPopupLeagueFormatViewModel ()
        {
            // This sets the inherited Title, which is separate from the TitleText property the
            // popup's own text uses.
            Title = "Info Popup";

            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            CloseCommand = new AsyncCommand(Close);
        }

        async Task Appearing ()
        {
        }

        async Task Disappearing ()
        {
        }

        async Task Close ()
        {
            // Dismisses the popup with the same PopAsync(true) call the graveyard popup uses.
            await NavigationUtility.PopAsync(true);
        }
    }
}
