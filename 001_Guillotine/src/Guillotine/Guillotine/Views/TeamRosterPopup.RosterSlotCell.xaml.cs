/*
 * Builds, in code, the row template for one roster slot in the team roster popup. It is a
 * five-column grid holding a slot badge, a headshot, player details and two right-hand stat
 * columns. Columns 3 and 4 are shared by draft-pick stats and projection stats, and which set
 * shows is bound to flags on the row item. An "Empty" overlay covers the slot when it has no
 * player. Styles and colours come from GetResource, and most bindings resolve against the row
 * item, while the name tap command and the projection caption read the popup's own BindingContext.
 */
using Guillotine.ViewModels;
using Guillotine.Shared.Models;
using Guillotine.Utilities;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
	public partial class TeamRosterPopup : PopupPage
	{
		/// <summary>
		/// Looks up a style or colour by key, checking the popup's Resources before the
		/// application-wide dictionary, so a key defined on the popup overrides the global one.
		/// There is no default value: a key missing from both dictionaries fails at the application
		/// indexer, and a value of another type fails the cast.
		/// </summary>
		private T GetResource<T>(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return (T)value;
			return (T)Application.Current.Resources[key];
		}

		/// <summary>
		/// Returns a new ViewCell on each call, with every binding path relative to the cell's
		/// BindingContext, which the list sets to the row item. Row 0 (54 high) holds the content
		/// and row 1 (3 high) holds the separator. Columns are 44, 54, the remaining width, 60 and
		/// 60, inside 5 units of padding on each side.
		/// </summary>
		private ViewCell CreateRosterSlotCell()
		{
			var grid = new Grid
			{
				ColumnSpacing = 0,
				Padding = new Thickness(5, 0, 5, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex("#182946"),
				RowDefinitions =
				{
					new RowDefinition { Height = 54 },
					new RowDefinition { Height = 3 }
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = 44 },
					new ColumnDefinition { Width = 54 },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = 60 },
					new ColumnDefinition { Width = 60 }
				}
			};

			// Slot label badge
			var slotLabel = new Label
			{
				TextColor = Color.FromHex("#00C56E"),
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center
			};
			// The badge text comes from the row item's SlotLabel and shows even when the slot is
			// empty, since the frame has no visibility binding.
			slotLabel.SetBinding(Label.TextProperty, "SlotLabel");

			var slotFrame = new Frame
			{
				Style = GetResource<Style>("PlayerImageCircleFrame"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = Color.FromHex("#071831"),
				HeightRequest = 44,
				WidthRequest = 44,
				Margin = new Thickness(0, 5, 0, 5),
				Content = slotLabel
			};
			Grid.SetRow(slotFrame, 0);
			Grid.SetColumn(slotFrame, 0);
			grid.Children.Add(slotFrame);

			// Player headshot
			var headshot = new CachedImage
			{
				Margin = new Thickness(-1, -1, -1, -6),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Aspect = Aspect.AspectFit,
				ErrorPlaceholder = "anonymous3.png"
			};
			// The headshot and player details are shown by SlotFilled, while the empty overlay
			// uses the separate SlotEmpty flag. The item must keep these two flags opposite, or
			// both the player and "Empty" appear, or neither does.
			headshot.SetBinding(VisualElement.IsVisibleProperty, "SlotFilled");
			headshot.SetBinding(CachedImage.SourceProperty, "HeadshotImageUrl");
			Grid.SetRow(headshot, 0);
			Grid.SetColumn(headshot, 1);
			grid.Children.Add(headshot);

			// Player details
			var playerInfo = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.Center,
				Spacing = 2,
				Margin = new Thickness(16, 0, 0, 0),
				Padding = new Thickness(0)
			};
			playerInfo.SetBinding(VisualElement.IsVisibleProperty, "SlotFilled");
			Grid.SetRow(playerInfo, 0);
			Grid.SetColumn(playerInfo, 2);

			var nameRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 0,
				Margin = new Thickness(0),
				Padding = new Thickness(0)
			};

			var playerName = new Label
			{
				Style = GetResource<Style>("PlayerCardLink")
			};
			playerName.SetBinding(Label.TextProperty, "FirstInitialAndLastName");
			var playerNameTap = new TapGestureRecognizer();
			// Using source: this makes the path read the popup's BindingContext rather than the
			// row item, so the command is found on the popup's view model and shared by all rows.
			playerNameTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayerCardFromRosterCommand", source: this));
			// The "." path passes the row item itself as the command parameter, which tells the
			// shared command which player was tapped.
			playerNameTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			playerName.GestureRecognizers.Add(playerNameTap);
			nameRow.Children.Add(playerName);

			var injuryStatus = new Label
			{
				TextColor = Color.Red,
				FontSize = 12,
				Margin = new Thickness(2, 0, 0, 4)
			};
			injuryStatus.SetBinding(Label.TextProperty, "InjuryStatus");
			nameRow.Children.Add(injuryStatus);

			var newsButton = new ImageButton
			{
				Source = "icon_news.png",
				HeightRequest = 16,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(3, 1, 0, 0)
			};
			newsButton.SetBinding(VisualElement.IsVisibleProperty, "PlayerNews");
			nameRow.Children.Add(newsButton);

			playerInfo.Children.Add(nameRow);

			var teamAndPosition = new Label
			{
				Style = GetResource<Style>("PlayerTeam"),
				Margin = new Thickness(0, -3, 0, 0)
			};
			// The label shows NFLTeamAndPositionLabel as already formatted by the row item; the
			// negative top margin pulls it closer to the name row.
			teamAndPosition.SetBinding(Label.TextProperty, "NFLTeamAndPositionLabel");
			playerInfo.Children.Add(teamAndPosition);

			var byeWeekRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 0,
				Margin = new Thickness(0, -3, 0, 0),
				Padding = new Thickness(0)
			};

			var byeWeekCaption = new Label
			{
				Text = "Bye Week",
				FontSize = 10,
				TextColor = GetResource<Color>("Silver1")
			};
			byeWeekRow.Children.Add(byeWeekCaption);

			var byeWeek = new Label
			{
				FontSize = 10,
				TextColor = GetResource<Color>("Silver1"),
				Margin = new Thickness(3, 0, 0, 0)
			};
			byeWeek.SetBinding(Label.TextProperty, "ByeWeek");
			byeWeekRow.Children.Add(byeWeek);

			playerInfo.Children.Add(byeWeekRow);
			grid.Children.Add(playerInfo);

			// Draft info: ADP
			var adpColumn = new StackLayout
			{
				Spacing = 0,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 7, 0, 0)
			};
			// The ADP and PICK columns occupy grid columns 3 and 4, the same cells as the
			// projection columns. The row item's ShowDraftPickInfo and ShowProjectionsInfo should
			// not both be true, or the two sets draw over each other.
			adpColumn.SetBinding(VisualElement.IsVisibleProperty, "ShowDraftPickInfo");
			Grid.SetRow(adpColumn, 0);
			Grid.SetColumn(adpColumn, 3);

			var adpValue = new Label
			{
				Style = GetResource<Style>("TableData"),
				TextColor = GetResource<Color>("Silver1"),
				FontSize = 14
			};
			// F1 rounds to one decimal place, so an ADP of 12.345 shows as "12.3" and 7 shows as
			// "7.0".
			adpValue.SetBinding(Label.TextProperty, new Binding("ADP", stringFormat: "{0:F1}"));
			adpColumn.Children.Add(adpValue);

			var adpCaption = new Label
			{
				Text = "ADP",
				Style = GetResource<Style>("TableData")
			};
			adpColumn.Children.Add(adpCaption);

			grid.Children.Add(adpColumn);

			// Draft info: pick
			var pickColumn = new StackLayout
			{
				Spacing = 0,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 7, 0, 0)
			};
			pickColumn.SetBinding(VisualElement.IsVisibleProperty, "ShowDraftPickInfo");
			Grid.SetRow(pickColumn, 0);
			Grid.SetColumn(pickColumn, 4);

			var pickValue = new Label
			{
				Style = GetResource<Style>("TableData"),
				TextColor = GetResource<Color>("Silver1"),
				FontSize = 14
			};
			// DraftedAtPick is shown without a format string, exactly as the row item's value
			// converts to text.
			pickValue.SetBinding(Label.TextProperty, "DraftedAtPick");
			pickColumn.Children.Add(pickValue);

			var pickCaption = new Label
			{
				Text = "PICK",
				Style = GetResource<Style>("TableData")
			};
			pickColumn.Children.Add(pickCaption);

			grid.Children.Add(pickColumn);

			// Projections: projected points
			var projectionColumn = new StackLayout
			{
				Spacing = 0,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 7, 0, 0)
			};
			projectionColumn.SetBinding(VisualElement.IsVisibleProperty, "ShowProjectionsInfo");
			Grid.SetRow(projectionColumn, 0);
			Grid.SetColumn(projectionColumn, 3);

			var projectionValue = new Label
			{
				FontFamily = "InterSemiBold",
				TextColor = GetResource<Color>("Silver1"),
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
			projectionValue.SetBinding(Label.TextProperty, "ProjectedFantasyPointsLabel");
			projectionColumn.Children.Add(projectionValue);

			var projectionCaption = new Label
			{
				TextColor = GetResource<Color>("Silver2"),
				FontSize = 13,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
			// The caption is read from the popup's ProjHeading rather than the row item, so every
			// row shows the same heading and it changes with the popup's view model.
			projectionCaption.SetBinding(Label.TextProperty, new Binding("BindingContext.ProjHeading", source: this));
			projectionColumn.Children.Add(projectionCaption);

			grid.Children.Add(projectionColumn);

			// Projections: points per game
			var pointsPerGameColumn = new StackLayout
			{
				Spacing = 0,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 7, 0, 0)
			};
			pointsPerGameColumn.SetBinding(VisualElement.IsVisibleProperty, "ShowProjectionsInfo");
			Grid.SetRow(pointsPerGameColumn, 0);
			Grid.SetColumn(pointsPerGameColumn, 4);

			var pointsPerGameValue = new Label
			{
				FontFamily = "InterSemiBold",
				TextColor = GetResource<Color>("Silver1"),
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
			// Average points get the same one-decimal format as ADP, so 8 shows as "8.0".
			pointsPerGameValue.SetBinding(Label.TextProperty, new Binding("AvgFP", stringFormat: "{0:F1}"));
			pointsPerGameColumn.Children.Add(pointsPerGameValue);

			var pointsPerGameCaption = new Label
			{
				Text = "PPG",
				TextColor = GetResource<Color>("Silver2"),
				FontSize = 13,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
			pointsPerGameColumn.Children.Add(pointsPerGameCaption);

			grid.Children.Add(pointsPerGameColumn);

			// Empty slot
			var emptySlot = new StackLayout
			{
				Spacing = 0,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			emptySlot.SetBinding(VisualElement.IsVisibleProperty, "SlotEmpty");
			Grid.SetRow(emptySlot, 0);
			Grid.SetColumn(emptySlot, 1);
			// Starting at column 1 and spanning 4 columns covers the headshot, details and both
			// stat columns, while the slot badge in column 0 stays visible beside "Empty".
			Grid.SetColumnSpan(emptySlot, 4);

			var emptyLabel = new Label
			{
				Text = "Empty",
				Style = GetResource<Style>("TableData"),
				FontAttributes = FontAttributes.Italic
			};
			emptySlot.Children.Add(emptyLabel);

			grid.Children.Add(emptySlot);

			// Separator
			var separator = new BoxView
			{
				BackgroundColor = GetResource<Color>("SeparatorNavy"),
				Margin = new Thickness(0, 1, 0, 1)
			};
			Grid.SetRow(separator, 1);
			// The separator keeps the default column 0 and spans all 5 columns, drawing a
			// full-width line in the 3-unit bottom row under every slot.
			Grid.SetColumnSpan(separator, 5);
			grid.Children.Add(separator);

			// The grid becomes the cell's view, and the list supplies each row item as its
			// BindingContext.
			return new ViewCell { View = grid };
		}
	}
}
