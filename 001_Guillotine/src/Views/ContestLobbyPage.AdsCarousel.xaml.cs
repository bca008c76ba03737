/*
 * Sets up the lobby page's ads carousel, spacing its indicators horizontally and snapping them one
 * at a time to the center, and builds row templates whose background follows the app's light or
 * dark theme.
 */
using Guillotine.Managers;
using Guillotine.Shared.Controls;
using Guillotine.Shared.Extensions;
using Guillotine.Shared.Managers;
using Guillotine.Shared.Models;
using Guillotine.Shared.Resources;
using Guillotine.Shared.Utils;
using Guillotine.ViewModels;
using Guillotine.ViewModels.ContestLobby;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Guillotine.Views
{
	public partial class ContestLobbyPage : ContentPage
	{
		private SwipeGalleryHelper swipeGalleryHelper;

		public ContestLobbyPage()
		{
			InitializeComponent();

			// InitializeComponent must run first, because adsCarousel is created by the XAML load
			// and would not exist before it.
			adsCarousel.IndicatorsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
			{
				ItemSpacing = 8.0,
				SnapPointsAlignment = SnapPointsAlignment.Center,
				SnapPointsType = SnapPointsType.MandatorySingle
			};
		}

		private DataTemplate CreateThemedRowTemplate()
		{
			// The factory runs once per templated item, so each row gets its own StackLayout in
			// grid row 0.
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 0d,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetRow(layout, 0);
				layout.SetOnAppTheme<object>(
					VisualElement.BackgroundColorProperty,
					FindThemeResource("BackgroundColorLight"),
					FindThemeResource("BackgroundColorDark"));
				return layout;
			});
		}

		private object FindThemeResource(string key)
		{
			// Page resources take precedence over application resources; null is returned when
			// neither holds the key.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
