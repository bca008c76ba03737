using System.CodeDom.Compiler;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Syncfusion.ListView.XForms;

namespace Guillotine.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[XamlFilePath("Views\\LeagueChatDirectMessagePopup.xaml")]
	public partial class LeagueChatDirectMessagePopup : PopupPage
	{
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0"), DebuggerNonUserCode]
		private void __InitComponentRuntime()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml<LeagueChatDirectMessagePopup>(this, typeof(LeagueChatDirectMessagePopup));
			GuillotineLeagueChatDirectMessagePopupPage = NameScopeExtensions.FindByName<PopupPage>(this, "GuillotineLeagueChatDirectMessagePopupPage");
			sflvMessages = NameScopeExtensions.FindByName<SfListView>(this, "sflvMessages");
		}

		private void InitializeLayout()
		{
			const string thread = nameof(LeagueChatDirectMessagePopupViewModel.DirectMessageThread);

			var closeButton = new ImageButton();
			closeButton.SetBinding(ImageButton.CommandProperty, nameof(LeagueChatDirectMessagePopupViewModel.CloseCommand));

			var closeTap = new TapGestureRecognizer();
			closeTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(LeagueChatDirectMessagePopupViewModel.CloseCommand));
			var closeLabel = new Label { Text = "Close" };
			closeLabel.GestureRecognizers.Add(closeTap);

			var teamLogo = new Image();
			teamLogo.SetBinding(VisualElement.IsVisibleProperty, thread + "." + nameof(GuillotineDirectMessage.ShowOtherTeamLogo));
			teamLogo.SetBinding(Image.SourceProperty, thread + "." + nameof(GuillotineDirectMessage.OtherTeamLogoUrl));

			var initialsLabel = new Label();
			initialsLabel.SetBinding(Label.TextProperty, thread + "." + nameof(GuillotineDirectMessage.OtherTeamOwnerUserInitials));
			var initialsFrame = new Frame { Content = initialsLabel };
			initialsFrame.SetBinding(VisualElement.IsVisibleProperty, thread + "." + nameof(GuillotineDirectMessage.NoOtherTeamLogo));

			var teamNameLabel = new Label();
			teamNameLabel.SetBinding(Label.TextProperty, thread + "." + nameof(GuillotineDirectMessage.OtherTeamName));

			sflvMessages = new SfListView();
			sflvMessages.SetBinding(SfListView.ItemsSourceProperty, nameof(LeagueChatDirectMessagePopupViewModel.ChatMessages));

			var messageEntry = new Entry();
			messageEntry.SetBinding(Entry.TextProperty, nameof(LeagueChatDirectMessagePopupViewModel.Message));
			messageEntry.SetBinding(Entry.ReturnCommandProperty, nameof(LeagueChatDirectMessagePopupViewModel.AddMessageCommand));

			var sendButton = new Button { Text = "Send" };
			sendButton.SetBinding(Button.CommandProperty, nameof(LeagueChatDirectMessagePopupViewModel.AddMessageCommand));

			Content = new StackLayout
			{
				Children =
				{
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						Children = { teamLogo, initialsFrame, teamNameLabel, closeLabel, closeButton }
					},
					sflvMessages,
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						Children = { messageEntry, sendButton }
					}
				}
			};
		}
	}
}
