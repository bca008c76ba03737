/*
 * Builds the FAAB landing screen in code as a tree of stack layouts whose text, visibility,
 * commands and image source all come from string-path bindings. None of the elements gets its own
 * BindingContext, so every path resolves against the context they inherit once the returned root
 * is placed on the page. Dotted paths such as FAABLandingPageVM.OverallPanelVM.X walk nested
 * properties of that context. Taps and presses only raise bound commands, so the screen's
 * behaviour lives in the binding context.
 */
using Guillotine.ViewModels;
using Guillotine.Shared.Models;
using Syncfusion.ListView.XForms;
using Guillotine.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace Guillotine.Views
{
	public partial class FAABLandingPage : ContentPage
    {
		/// <summary>
		/// Each call returns a new, separately bound tree. Placing the result on the page is left
		/// to the caller.
		/// </summary>
		private View CreateFAABLandingContent()
		{
			// The header and body share the ShowNoActiveLeagueContent flag, so they appear
			// together. The active block below uses a separate ShowActiveLeagueContent flag, so
			// keeping the two states from overlapping depends on the context.
			var noActiveLeagueHeader = new StackLayout();
			noActiveLeagueHeader.SetBinding(VisualElement.IsVisibleProperty, "ShowNoActiveLeagueContent");

			var noActiveLeagueBody = new StackLayout();
			noActiveLeagueBody.SetBinding(VisualElement.IsVisibleProperty, "ShowNoActiveLeagueContent");

			var activeLeagueContent = new StackLayout();
			activeLeagueContent.SetBinding(VisualElement.IsVisibleProperty, "ShowActiveLeagueContent");

			var nextBidGroupProcessingDateLabel = new Label();
			nextBidGroupProcessingDateLabel.SetBinding(Label.TextProperty, "FAABLandingPageVM.NextBidGroupProcessingDate");

			var notifyFAABRunsButton = new Button { Text = "NOTIFY ME OF FAAB RUNS" };
			notifyFAABRunsButton.SetBinding(Button.CommandProperty, "NotifyFAABRunsCommand");
			// Visibility comes from ShowNotifyFAABRunsOption, separately from the bound command.
			notifyFAABRunsButton.SetBinding(VisualElement.IsVisibleProperty, "ShowNotifyFAABRunsOption");

			var topChopsSection = new StackLayout();
			// This section and showTopChopsButton are driven by two separate properties,
			// TopChopsSectionIsVisble and TopChopsSectionIsHidden, rather than by one flag and its
			// inverse.
			topChopsSection.SetBinding(VisualElement.IsVisibleProperty, "TopChopsSectionIsVisble");

			var currentLeagueWeekLabel = new Label();
			currentLeagueWeekLabel.SetBinding(Label.TextProperty, "FAABLandingPageVM.OverallPanelVM.CurrentLeagueWeekLabel");

			var topFreeAgentPickupsList = new ListView();
			topFreeAgentPickupsList.SetBinding(ListView.ItemsSourceProperty, "FAABLandingPageVM.TopFreeAgentPickups");
			// The row template builder receives the list, the top chops section and the whole
			// active-league block. The section is passed before its three children are added
			// below, so at this point it is still empty.
			topFreeAgentPickupsList.ItemTemplate = CreateFreeAgentRowTemplate(topFreeAgentPickupsList, topChopsSection, activeLeagueContent);

			var showChopDataButton = new Button { Text = "CHOP DATA" };
			showChopDataButton.SetBinding(Button.CommandProperty, "ShowChopDataCommand");

			// Add order sets the vertical order: the week label, then the pickup list, then the
			// chop data button.
			topChopsSection.Children.Add(currentLeagueWeekLabel);
			topChopsSection.Children.Add(topFreeAgentPickupsList);
			topChopsSection.Children.Add(showChopDataButton);

			var showTopChopsButton = new Button { Text = "SHOW TOP CHOPS" };
			showTopChopsButton.SetBinding(VisualElement.IsVisibleProperty, "TopChopsSectionIsHidden");
			showTopChopsButton.SetBinding(Button.CommandProperty, "ShowTopChopsSectionCommand");

			var addPlayerStatusLabel = new Label();
			addPlayerStatusLabel.SetBinding(Label.TextProperty, "AddPlayerStatusLabel");
			addPlayerStatusLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowAddPlayerStatusLabel");

			var addPlayerButton = new Button();
			// This button has no fixed Text, so its label, action and visibility all come from the
			// context.
			addPlayerButton.SetBinding(Button.TextProperty, "AddPlayerButtonLabel");
			addPlayerButton.SetBinding(Button.CommandProperty, "AddPlayerCommand");
			addPlayerButton.SetBinding(VisualElement.IsVisibleProperty, "ShowAddPlayerButton");

			var createTradeOfferButton = new Button { Text = "CREATE TRADE OFFER" };
			createTradeOfferButton.SetBinding(VisualElement.IsVisibleProperty, "ShowCreateTradeOfferButton");
			createTradeOfferButton.SetBinding(Button.CommandProperty, "CreateTradeOfferCommand");

			// A tap on the header or on any of its three children raises the same
			// ShowHideFAABOverviewSectionCommand, because each one carries its own recognizer
			// bound to that command.
			var overviewHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
			var overviewHeaderTap = new TapGestureRecognizer();
			overviewHeaderTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowHideFAABOverviewSectionCommand");
			overviewHeader.GestureRecognizers.Add(overviewHeaderTap);

			// No text or text binding is set on the title label here.
			var overviewTitleLabel = new Label();
			var overviewTitleTap = new TapGestureRecognizer();
			overviewTitleTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowHideFAABOverviewSectionCommand");
			overviewTitleLabel.GestureRecognizers.Add(overviewTitleTap);

			var overviewNavigationLabel = new Label();
			var overviewNavigationLabelTap = new TapGestureRecognizer();
			overviewNavigationLabelTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowHideFAABOverviewSectionCommand");
			overviewNavigationLabel.GestureRecognizers.Add(overviewNavigationLabelTap);
			overviewNavigationLabel.SetBinding(Label.TextProperty, "ShowFAABOverviewSectionNavigationLabel");

			var overviewNavigationIconFrame = new ContentView();
			var overviewNavigationIconFrameTap = new TapGestureRecognizer();
			overviewNavigationIconFrameTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowHideFAABOverviewSectionCommand");
			overviewNavigationIconFrame.GestureRecognizers.Add(overviewNavigationIconFrameTap);

			var overviewNavigationIcon = new Image();
			var overviewNavigationIconTap = new TapGestureRecognizer();
			overviewNavigationIconTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowHideFAABOverviewSectionCommand");
			overviewNavigationIcon.GestureRecognizers.Add(overviewNavigationIconTap);
			overviewNavigationIcon.SetBinding(Image.SourceProperty, "ShowFAABOverviewSectionNavigationIconSource");
			// The image sits inside a ContentView that carries its own tap recognizer as well as
			// the image's.
			overviewNavigationIconFrame.Content = overviewNavigationIcon;

			overviewHeader.Children.Add(overviewTitleLabel);
			overviewHeader.Children.Add(overviewNavigationLabel);
			overviewHeader.Children.Add(overviewNavigationIconFrame);

			var overviewSection = new StackLayout();
			// The section and the footer BoxView share ShowFAABOverviewSection, so the footer
			// hides along with the section.
			overviewSection.SetBinding(VisualElement.IsVisibleProperty, "ShowFAABOverviewSection");

			var faabDollarsRemainingLabel = new Label();
			faabDollarsRemainingLabel.SetBinding(Label.TextProperty, "FAABLandingPageVM.OverallPanelVM.FAABDollarRemainingStr");

			var leagueAvgFAABDollarsRemainingLabel = new Label();
			leagueAvgFAABDollarsRemainingLabel.SetBinding(Label.TextProperty, "FAABLandingPageVM.OverallPanelVM.LeagueAvgFAABDollarsRemaining");

			var leagueTopFAABDollarsRemainingLabel = new Label();
			leagueTopFAABDollarsRemainingLabel.SetBinding(Label.TextProperty, "FAABLandingPageVM.OverallPanelVM.LeagueTopFAABDollarsRemaining");

			overviewSection.Children.Add(faabDollarsRemainingLabel);
			overviewSection.Children.Add(leagueAvgFAABDollarsRemainingLabel);
			overviewSection.Children.Add(leagueTopFAABDollarsRemainingLabel);

			var overviewFooter = new BoxView();
			overviewFooter.SetBinding(VisualElement.IsVisibleProperty, "ShowFAABOverviewSection");

			// From top to bottom, the block shows the date, notify, top chops and show-top-chops
			// elements, then the add-player status and button, the trade offer button, and finally
			// the overview header, section and footer.
			activeLeagueContent.Children.Add(nextBidGroupProcessingDateLabel);
			activeLeagueContent.Children.Add(notifyFAABRunsButton);
			activeLeagueContent.Children.Add(topChopsSection);
			activeLeagueContent.Children.Add(showTopChopsButton);
			activeLeagueContent.Children.Add(addPlayerStatusLabel);
			activeLeagueContent.Children.Add(addPlayerButton);
			activeLeagueContent.Children.Add(createTradeOfferButton);
			activeLeagueContent.Children.Add(overviewHeader);
			activeLeagueContent.Children.Add(overviewSection);
			activeLeagueContent.Children.Add(overviewFooter);

			// All three parts stay in the tree, and their visibility bindings decide which of them
			// shows.
			var root = new StackLayout();
			root.Children.Add(noActiveLeagueHeader);
			root.Children.Add(noActiveLeagueBody);
			root.Children.Add(activeLeagueContent);
			return root;
		}
	}
}
