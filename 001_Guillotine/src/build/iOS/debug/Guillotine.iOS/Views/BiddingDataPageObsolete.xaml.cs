/*
 * Builds the page in code, binding its filters, stat tabs and column sorts to a new view model.
 */
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Guillotine.Views {

	public partial class BiddingDataPage : ContentPage {

		private void InitializeComponent() {
			var viewModel = new BiddingDataViewModel();
			var navy = new Color(0.0941176488995552D, 0.16078431904315948D, 0.27450981736183167D, 1D);

			var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("GuillotineBiddingDataPage", this);
			if (StyleId == null) {
				StyleId = "GuillotineBiddingDataPage";
			}
			GuillotineBiddingDataPage = this;

			Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
			BackgroundColor = new Color(0D, 0D, 0D, 0.800000011920929D);
			Shell.SetNavBarIsVisible(this, false);
			Shell.SetTabBarIsVisible(this, false);
			BindingContext = viewModel;

			var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
			appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PageAppearingCommand"));
			Behaviors.Add(appearingBehavior);

			var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
			disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PageDisappearingCommand"));
			Behaviors.Add(disappearingBehavior);

			Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0D, 50D, 0D, 0D) : new Thickness(0D);

			var rootGrid = new Grid {
				RowSpacing = 0D,
				ColumnSpacing = 0D,
				Padding = new Thickness(0D),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40D) });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			var backButton = new ImageButton {
				Source = "card_button.png",
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0D, 0D, 0D, 10D),
				WidthRequest = 60D,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow(backButton, 0);
			backButton.SetBinding(ImageButton.CommandProperty, "BackCommand");
			rootGrid.Children.Add(backButton);

			var contentFrame = new Frame {
				Padding = new Thickness(0D),
				CornerRadius = 20f,
				BackgroundColor = (Color)Application.Current.Resources["BlueBackground"],
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(contentFrame, 1);

			var contentGrid = new Grid {
				RowSpacing = 0D,
				ColumnSpacing = 0D,
				Padding = new Thickness(0D),
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50D) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			var headerGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
			Grid.SetRow(headerGrid, 0);
			Grid.SetColumn(headerGrid, 0);

			var titleGrid = new Grid();
			titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40D) });
			titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40D) });

			var titleStack = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Spacing = 7D,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(titleStack, 0);
			Grid.SetColumn(titleStack, 1);
			titleStack.Children.Add(new Image {
				Source = "icon_chopdata_green.png",
				VerticalOptions = LayoutOptions.Center
			});
			titleStack.Children.Add(new Label {
				Text = "Chop Data",
				Style = (Style)Application.Current.Resources["HeaderTitle"],
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(0D, 0D, 0D, 3D)
			});
			titleGrid.Children.Add(titleStack);
			headerGrid.Children.Add(titleGrid);
			contentGrid.Children.Add(headerGrid);

			var bodyGrid = new Grid {
				Padding = new Thickness(0D, 0D, 0D, 50D),
				RowSpacing = 0D,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(bodyGrid, 1);
			Grid.SetColumn(bodyGrid, 0);
			bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(64D) });
			var searchRow = new RowDefinition();
			searchRow.SetBinding(RowDefinition.HeightProperty, "SearchPanelHeight");
			bodyGrid.RowDefinitions.Add(searchRow);
			bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40D) });
			bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			var filterGrid = new Grid {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0D, 12D, 0D, 12D),
				Margin = new Thickness(0D),
				BackgroundColor = navy
			};
			Grid.SetRow(filterGrid, 0);
			for (int i = 0; i < 5; i++) {
				filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			}

			var searchFrame = new Frame();
			Grid.SetColumn(searchFrame, 0);
			searchFrame.SetBinding(VisualElement.StyleProperty, "SearchFrameStyle");
			filterGrid.Children.Add(searchFrame);

			var searchButton = new ImageButton();
			Grid.SetColumn(searchButton, 0);
			searchButton.SetBinding(ImageButton.CommandProperty, "FilterBySearchCommand");
			searchButton.Source = "search_silver.png";
			filterGrid.Children.Add(searchButton);

			var qbButton = new Button { Text = "QB" };
			Grid.SetColumn(qbButton, 1);
			qbButton.SetBinding(Button.CommandProperty, "FilterByQBCommand");
			qbButton.SetBinding(VisualElement.StyleProperty, "QBButtonStyle");
			filterGrid.Children.Add(qbButton);

			var rbButton = new Button { Text = "RB" };
			Grid.SetColumn(rbButton, 2);
			rbButton.SetBinding(Button.CommandProperty, "FilterByRBCommand");
			rbButton.SetBinding(VisualElement.StyleProperty, "RBButtonStyle");
			filterGrid.Children.Add(rbButton);

			var wrButton = new Button { Text = "WR" };
			Grid.SetColumn(wrButton, 3);
			wrButton.SetBinding(Button.CommandProperty, "FilterByWRCommand");
			wrButton.SetBinding(VisualElement.StyleProperty, "WRButtonStyle");
			filterGrid.Children.Add(wrButton);

			var teButton = new Button { Text = "TE" };
			Grid.SetColumn(teButton, 4);
			teButton.SetBinding(Button.CommandProperty, "FilterByTECommand");
			teButton.SetBinding(VisualElement.StyleProperty, "TEButtonStyle");
			filterGrid.Children.Add(teButton);

			bodyGrid.Children.Add(filterGrid);

			var playerSearchBar = new SearchBar();
			Grid.SetRow(playerSearchBar, 1);
			Grid.SetColumn(playerSearchBar, 0);
			playerSearchBar.SetBinding(VisualElement.IsVisibleProperty, "ShowSearchPanel");
			playerSearchBar.SetBinding(SearchBar.TextProperty, "PlayerSearchText");
			playerSearchBar.Placeholder = "Seach by player first and/or last name";
			playerSearchBar.SetBinding(SearchBar.SearchCommandProperty, "SearchPlayersCommand");
			playerSearchBar.Style = (Style)Application.Current.Resources["PlayerSearch"];
			bodyGrid.Children.Add(playerSearchBar);

			var statsGrid = new Grid {
				BackgroundColor = navy,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(statsGrid, 2);
			Grid.SetColumn(statsGrid, 0);
			for (int i = 0; i < 4; i++) {
				statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			}
			statsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35D) });
			statsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2D) });

			var lastWeekLabel = new Label { Text = "Last Wk" };
			Grid.SetColumn(lastWeekLabel, 0);
			Grid.SetRow(lastWeekLabel, 0);
			lastWeekLabel.SetBinding(VisualElement.StyleProperty, "LastWeekStatsLabelStyle");
			lastWeekLabel.HorizontalOptions = LayoutOptions.Center;
			lastWeekLabel.HorizontalTextAlignment = TextAlignment.Center;
			var lastWeekTap = new TapGestureRecognizer();
			lastWeekTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowLastWeekStatsCommand");
			lastWeekLabel.GestureRecognizers.Add(lastWeekTap);
			statsGrid.Children.Add(lastWeekLabel);

			var last3WeekLabel = new Label { Text = "Last 3" };
			Grid.SetColumn(last3WeekLabel, 1);
			Grid.SetRow(last3WeekLabel, 0);
			last3WeekLabel.SetBinding(VisualElement.StyleProperty, "Last3WeekStatsLabelStyle");
			last3WeekLabel.HorizontalOptions = LayoutOptions.Center;
			last3WeekLabel.HorizontalTextAlignment = TextAlignment.Center;
			var last3WeekTap = new TapGestureRecognizer();
			last3WeekTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowLast3WeekStatsCommand");
			last3WeekLabel.GestureRecognizers.Add(last3WeekTap);
			statsGrid.Children.Add(last3WeekLabel);

			var last6WeekLabel = new Label { Text = "Last 6" };
			Grid.SetColumn(last6WeekLabel, 2);
			Grid.SetRow(last6WeekLabel, 0);
			last6WeekLabel.SetBinding(VisualElement.StyleProperty, "Last6WeekStatsLabelStyle");
			last6WeekLabel.HorizontalOptions = LayoutOptions.Center;
			last6WeekLabel.HorizontalTextAlignment = TextAlignment.Center;
			var last6WeekTap = new TapGestureRecognizer();
			last6WeekTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowLast6WeekStatsCommand");
			last6WeekLabel.GestureRecognizers.Add(last6WeekTap);
			statsGrid.Children.Add(last6WeekLabel);

			var seasonLabel = new Label { Text = "Season" };
			Grid.SetColumn(seasonLabel, 3);
			Grid.SetRow(seasonLabel, 0);
			seasonLabel.SetBinding(VisualElement.StyleProperty, "SeasonStatsLabelStyle");
			seasonLabel.HorizontalOptions = LayoutOptions.Center;
			seasonLabel.HorizontalTextAlignment = TextAlignment.Center;
			var seasonTap = new TapGestureRecognizer();
			seasonTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowSeasonStatsCommand");
			seasonLabel.GestureRecognizers.Add(seasonTap);
			statsGrid.Children.Add(seasonLabel);

			var lastWeekUnderline = new Frame();
			Grid.SetColumn(lastWeekUnderline, 0);
			Grid.SetRow(lastWeekUnderline, 1);
			lastWeekUnderline.SetBinding(VisualElement.StyleProperty, "LastWeekStatsUnderlineStyle");
			statsGrid.Children.Add(lastWeekUnderline);

			var last3WeekUnderline = new Frame();
			Grid.SetColumn(last3WeekUnderline, 1);
			Grid.SetRow(last3WeekUnderline, 1);
			last3WeekUnderline.SetBinding(VisualElement.StyleProperty, "Last3WeekStatsUnderlineStyle");
			statsGrid.Children.Add(last3WeekUnderline);

			var last6WeekUnderline = new Frame();
			Grid.SetColumn(last6WeekUnderline, 2);
			Grid.SetRow(last6WeekUnderline, 1);
			last6WeekUnderline.SetBinding(VisualElement.StyleProperty, "Last6WeekStatsUnderlineStyle");
			statsGrid.Children.Add(last6WeekUnderline);

			var seasonUnderline = new Frame();
			Grid.SetColumn(seasonUnderline, 3);
			Grid.SetRow(seasonUnderline, 1);
			seasonUnderline.SetBinding(VisualElement.StyleProperty, "SeasonStatsUnderlineStyle");
			statsGrid.Children.Add(seasonUnderline);

			bodyGrid.Children.Add(statsGrid);

			var scrollView = new ScrollView {
				Orientation = ScrollOrientation.Both,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(scrollView, 3);
			Grid.SetColumn(scrollView, 0);

			var listStack = new StackLayout { BackgroundColor = navy };

			var reportList = new ListView(ListViewCachingStrategy.RecycleElement);
			reportList.SetBinding(ListView.ItemsSourceProperty, "FilteredReportItems", BindingMode.TwoWay);
			reportList.SelectionMode = ListViewSelectionMode.None;
			reportList.BackgroundColor = navy;
			reportList.SeparatorVisibility = SeparatorVisibility.Default;
			reportList.SeparatorColor = (Color)Application.Current.Resources["SeparatorNavy"];
			reportList.HasUnevenRows = true;
			reportList.HorizontalOptions = LayoutOptions.FillAndExpand;

			var tableHeader = new Grid {
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = (Color)Application.Current.Resources["BlueBackground"],
				Padding = new Thickness(0D)
			};
			tableHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3D) });
			tableHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40D) });
			tableHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3D) });
			tableHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54D) });
			tableHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100D) });
			tableHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60D) });
			tableHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60D) });
			tableHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60D) });
			tableHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80D) });
			tableHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60D) });

			var topSeparator = new BoxView {
				HeightRequest = 1D,
				Margin = new Thickness(0D, 1D, 0D, 1D),
				BackgroundColor = (Color)Application.Current.Resources["SeparatorNavy"]
			};
			Grid.SetRow(topSeparator, 0);
			Grid.SetColumnSpan(topSeparator, 7);
			tableHeader.Children.Add(topSeparator);

			var playerHeader = new Label {
				Text = "PLAYER",
				Style = (Style)Application.Current.Resources["TableHeader"],
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(5D, 0D, 0D, 0D)
			};
			Grid.SetRow(playerHeader, 1);
			Grid.SetColumnSpan(playerHeader, 2);
			var playerSortTap = new TapGestureRecognizer { CommandParameter = "playername" };
			playerSortTap.SetBinding(TapGestureRecognizer.CommandProperty, "SortByColumnCommand");
			playerHeader.GestureRecognizers.Add(playerSortTap);
			tableHeader.Children.Add(playerHeader);

			var avgWinBidHeader = new Label {
				Text = "AVG\nWIN BID",
				Style = (Style)Application.Current.Resources["TableHeader"],
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(avgWinBidHeader, 1);
			Grid.SetColumn(avgWinBidHeader, 2);
			var avgWinBidSortTap = new TapGestureRecognizer { CommandParameter = "avgwinbid" };
			avgWinBidSortTap.SetBinding(TapGestureRecognizer.CommandProperty, "SortByColumnCommand");
			avgWinBidHeader.GestureRecognizers.Add(avgWinBidSortTap);
			tableHeader.Children.Add(avgWinBidHeader);

			var minWinBidHeader = new Label {
				Text = "MIN\nWIN BID",
				Style = (Style)Application.Current.Resources["TableHeader"],
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(minWinBidHeader, 1);
			Grid.SetColumn(minWinBidHeader, 3);
			var minWinBidSortTap = new TapGestureRecognizer { CommandParameter = "minwinbid" };
			minWinBidSortTap.SetBinding(TapGestureRecognizer.CommandProperty, "SortByColumnCommand");
			minWinBidHeader.GestureRecognizers.Add(minWinBidSortTap);
			tableHeader.Children.Add(minWinBidHeader);

			var maxWinBidHeader = new Label {
				Text = "MAX\nWIN BID",
				Style = (Style)Application.Current.Resources["TableHeader"],
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(maxWinBidHeader, 1);
			Grid.SetColumn(maxWinBidHeader, 4);
			var maxWinBidSortTap = new TapGestureRecognizer { CommandParameter = "maxwinbid" };
			maxWinBidSortTap.SetBinding(TapGestureRecognizer.CommandProperty, "SortByColumnCommand");
			maxWinBidHeader.GestureRecognizers.Add(maxWinBidSortTap);
			tableHeader.Children.Add(maxWinBidHeader);

			var totalSpentHeader = new Label {
				Text = "TOTAL\nFAAB SPENT",
				Style = (Style)Application.Current.Resources["TableHeader"],
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(totalSpentHeader, 1);
			Grid.SetColumn(totalSpentHeader, 5);
			var totalSpentSortTap = new TapGestureRecognizer { CommandParameter = "totalfaabspent" };
			totalSpentSortTap.SetBinding(TapGestureRecognizer.CommandProperty, "SortByColumnCommand");
			totalSpentHeader.GestureRecognizers.Add(totalSpentSortTap);
			tableHeader.Children.Add(totalSpentHeader);

			var ownedHeader = new Label {
				Text = "% OWNED",
				Style = (Style)Application.Current.Resources["TableHeader"],
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(ownedHeader, 1);
			Grid.SetColumn(ownedHeader, 6);
			var ownedSortTap = new TapGestureRecognizer { CommandParameter = "ownedpercentage" };
			ownedSortTap.SetBinding(TapGestureRecognizer.CommandProperty, "SortByColumnCommand");
			ownedHeader.GestureRecognizers.Add(ownedSortTap);
			tableHeader.Children.Add(ownedHeader);

			var bottomSeparator = new BoxView {
				HeightRequest = 1D,
				Margin = new Thickness(0D, 1D, 0D, 1D),
				BackgroundColor = (Color)Application.Current.Resources["SeparatorNavy"]
			};
			Grid.SetRow(bottomSeparator, 2);
			Grid.SetColumnSpan(bottomSeparator, 7);
			tableHeader.Children.Add(bottomSeparator);

			reportList.Header = tableHeader;

			var templateLoader = new ReportItemTemplate();
			var itemTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
			templateLoader.parentValues = new object[] { itemTemplate, reportList, listStack, scrollView, bodyGrid, contentGrid, contentFrame, rootGrid, this };
			templateLoader.root = this;
			reportList.ItemTemplate = itemTemplate;

			listStack.Children.Add(reportList);
			scrollView.Content = listStack;
			bodyGrid.Children.Add(scrollView);
			contentGrid.Children.Add(bodyGrid);
			contentFrame.Content = contentGrid;
			rootGrid.Children.Add(contentFrame);
			Content = rootGrid;
		}
	}
}
