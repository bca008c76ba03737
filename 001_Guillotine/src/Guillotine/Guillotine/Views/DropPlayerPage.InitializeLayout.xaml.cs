/*
 * Builds the drop-player page in code. The page's Appearing event is forwarded to the view model's
 * PageAppearingCommand, and a roster list fills the screen. A toolbar Close item and a Cancel
 * button both run CloseCommand.
 */
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Behaviors;
using Syncfusion.ListView.XForms;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using MvvmHelpers;
using Newtonsoft.Json;

namespace Guillotine.Views
{
	public partial class DropPlayerPage : ContentPage
	{
		private void InitializeLayout ()
		{
			var appearingBehavior = new EventToCommandBehavior { EventName = nameof (Appearing) };
			// Bindings take view-model member names through nameof, so they resolve by property
			// name against the page's binding context.
			appearingBehavior.SetBinding (EventToCommandBehavior.CommandProperty, nameof (DropPlayerViewModel.PageAppearingCommand));
			Behaviors.Add (appearingBehavior);

			var closeToolbarItem = new ToolbarItem { Text = "Close" };
			closeToolbarItem.SetBinding (MenuItem.CommandProperty, nameof (DropPlayerViewModel.CloseCommand));
			ToolbarItems.Add (closeToolbarItem);

			var rosterList = new SfListView ();
			rosterList.SetBinding (SfListView.ItemsSourceProperty, nameof (DropPlayerViewModel.Roster));

			var closeButton = new Button { Text = "Cancel" };
			closeButton.SetBinding (Button.CommandProperty, nameof (DropPlayerViewModel.CloseCommand));

			var layout = new Grid ();
			// The star row gives the list all leftover height, and the auto row sizes itself to
			// the button below it.
			layout.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			layout.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			layout.Children.Add (rosterList, 0, 0);
			layout.Children.Add (closeButton, 0, 1);

			Content = layout;
		}
	}
}
