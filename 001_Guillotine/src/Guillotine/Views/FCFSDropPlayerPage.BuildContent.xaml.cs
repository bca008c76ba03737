/*
 * Builds the page that asks which rostered player to drop so that a requested player can be added,
 * entirely in code rather than XAML markup. Every control binds to the page's binding context.
 * Paths written with nameof target top-level view model properties. The string paths go through
 * its FreeAgentDropPlayerPageVM member. A single boolean there decides whether the notice or the
 * roster list is shown.
 */
using Guillotine.ViewModels;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FCFSDropPlayerPage : ContentPage
    {
		/// <summary>
		/// The trailing dot lets a property name be appended, e.g. "FullName" gives
		/// "FreeAgentDropPlayerPageVM.RequestedPlayer.FullName".
		/// </summary>
		private const string RequestedPlayerPath = "FreeAgentDropPlayerPageVM.RequestedPlayer.";
		/// <summary>
		/// No trailing dot: this whole path is a boolean, shared by the notice label and the roster
		/// list.
		/// </summary>
		private const string DropPlayerNotRequiredPath = "FreeAgentDropPlayerPageVM.DropPlayerNotRequired";

	    public FCFSDropPlayerPage ()
		{
			// InitializeComponent runs first, and BuildContent then assigns Content, replacing any
			// content the XAML set.
			InitializeComponent ();
			BuildContent ();
		}

		private void BuildContent ()
		{
			// nameof(Appearing) gives "Appearing", so PageAppearingCommand runs each time the page
			// appears.
			var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
			appearingBehavior.SetBinding (EventToCommandBehavior.CommandProperty, nameof(FCFSDropPlayerViewModel.PageAppearingCommand));
			Behaviors.Add (appearingBehavior);

			// The close button and the cancel button both run the same CloseCommand.
			var closeButton = new Button { Text = "X", HorizontalOptions = LayoutOptions.End };
			closeButton.SetBinding (Button.CommandProperty, nameof(FCFSDropPlayerViewModel.CloseCommand));

			var headshotImage = new Image { HeightRequest = 80, WidthRequest = 80 };
			headshotImage.SetBinding (Image.SourceProperty, RequestedPlayerPath + "HeadshotImageUrl");

			var fullNameLabel = new Label { FontAttributes = FontAttributes.Bold };
			fullNameLabel.SetBinding (Label.TextProperty, RequestedPlayerPath + "FullName");

			// The text is fixed white, and the background comes from the player's PositionColor
			// binding.
			var positionLabel = new Label { TextColor = Color.White, Padding = new Thickness (4, 0) };
			positionLabel.SetBinding (VisualElement.BackgroundColorProperty, RequestedPlayerPath + "PositionColor");
			positionLabel.SetBinding (Label.TextProperty, RequestedPlayerPath + "Position");

			var teamLogoImage = new Image { HeightRequest = 24, WidthRequest = 24 };
			teamLogoImage.SetBinding (Image.SourceProperty, RequestedPlayerPath + "NFLTeamLogoSourceFilename");

			var homeAwayLabel = new Label ();
			homeAwayLabel.SetBinding (Label.TextProperty, RequestedPlayerPath + "HomeAwayIndicator");

			var opponentLogoImage = new Image { HeightRequest = 24, WidthRequest = 24 };
			opponentLogoImage.SetBinding (Image.SourceProperty, RequestedPlayerPath + "OpponentNFLTeamLogoSourceFilename");

			var healthStatusImage = new Image { HeightRequest = 20, WidthRequest = 20 };
			healthStatusImage.SetBinding (Image.SourceProperty, RequestedPlayerPath + "HealthStatusImageSourceFilename");

			var playerNewsImage = new Image { HeightRequest = 20, WidthRequest = 20 };
			playerNewsImage.SetBinding (Image.SourceProperty, RequestedPlayerPath + "PlayerNewsImageSource");

			var lastWeekLabel = new Label ();
			lastWeekLabel.SetBinding (Label.TextProperty, RequestedPlayerPath + "LastWeekFP");

			var averageLabel = new Label ();
			averageLabel.SetBinding (Label.TextProperty, RequestedPlayerPath + "AvgFP");

			var ownedLabel = new Label ();
			ownedLabel.SetBinding (Label.TextProperty, RequestedPlayerPath + "OwnedPercentageFormatted");

			var projectedLabel = new Label ();
			projectedLabel.SetBinding (Label.TextProperty, RequestedPlayerPath + "ProjectedFantasyPointsLabel");

			// Shown only while DropPlayerNotRequired is true.
			var notRequiredLabel = new Label { Text = "No player needs to be dropped.", HorizontalTextAlignment = TextAlignment.Center };
			notRequiredLabel.SetBinding (VisualElement.IsVisibleProperty, DropPlayerNotRequiredPath);

			// The DataTemplate calls LoadRosterItemTemplate to create each row's view.
			var rosterListView = new SfListView { VerticalOptions = LayoutOptions.FillAndExpand, ItemTemplate = new DataTemplate (LoadRosterItemTemplate) };
			rosterListView.SetBinding (SfListView.ItemsSourceProperty, nameof(FCFSDropPlayerViewModel.Roster), BindingMode.TwoWay);
			// Uses the same path inverted, so the list and the notice are never visible together:
			// true shows the notice and hides the list.
			rosterListView.SetBinding (VisualElement.IsVisibleProperty, new Binding (DropPlayerNotRequiredPath, converter: new InvertedBoolConverter ()));

			var cancelButton = new Button { Text = "Cancel" };
			cancelButton.SetBinding (Button.CommandProperty, nameof(FCFSDropPlayerViewModel.CloseCommand));

			// From top to bottom: the close button, the requested-player header, the notice, the
			// add-without-drop button, the roster list, and the cancel button.
			Content = new StackLayout
			{
				Padding = new Thickness (10),
				Children =
				{
					closeButton,
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						Children =
						{
							headshotImage,
							new StackLayout
							{
								Children =
								{
									fullNameLabel,
									new StackLayout
									{
										Orientation = StackOrientation.Horizontal,
										Children = { positionLabel, teamLogoImage, homeAwayLabel, opponentLogoImage, healthStatusImage, playerNewsImage }
									},
									new StackLayout
									{
										Orientation = StackOrientation.Horizontal,
										Children = { lastWeekLabel, averageLabel, ownedLabel, projectedLabel }
									}
								}
							}
						}
					},
					notRequiredLabel,
					CreateAddWithoutDropButton (),
					rosterListView,
					cancelButton
				}
			};
		}
	}
}
