/*
 * Shows a popup holding a private league's join link, built from the site URL and the given
 * reference, and copies that link to the clipboard when asked.
 */
using System;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;
using Xamarin.Essentials;

namespace Guillotine.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PrivateLeagueCreatedPopup : PopupPage
	{
		private string joinLeagueRef = string.Empty;

		public PrivateLeagueCreatedPopup(string joinRef)
		{
			InitializeComponent();

			CloseWhenBackgroundIsClicked = false;

			joinLeagueRef = App.webSiteUrl + "JoinGuillotinePrivateLeague.aspx?refid=" + joinRef;
			lblJoinLeagueUrl.Text = joinLeagueRef;
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the back press, so with background taps off the popup cannot
			// be dismissed either way.
			return true;
		}

		private void Button_Clicked(object sender, EventArgs e)
		{
			Clipboard.SetTextAsync(joinLeagueRef);
			lblCopiedToClipboard.IsVisible = true;
		}
	}
}
