using FFImageLoading.Forms;
using Guillotine.Shared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views {
	[XamlFilePathAttribute("Views\\TradeLandingPage.xaml")]
	[XamlCompilationAttribute(XamlCompilationOptions.Compile)]
	public partial class TradeLandingPage : ContentPage {
		private DataTemplate CreateTradedPlayerTemplate() {
			return new DataTemplate(() => {
				var container = new StackLayout {
					HorizontalOptions = LayoutOptions.End
				};

				var grid = new Grid {
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.End
				};
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(44) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });

				var imageFrame = new Frame {
					Style = FindResource("PlayerImageCircleFrame") as Style,
					BorderColor = Color.FromHex("#0E294A"),
					CornerRadius = 22f
				};
				Grid.SetRow(imageFrame, 0);
				Grid.SetColumn(imageFrame, 1);

				var headshot = new CachedImage {
					Margin = new Thickness(-1, 0, -1, -7),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Aspect = Aspect.AspectFit,
					ErrorPlaceholder = ImageSource.FromFile("anonymous3.png")
				};
				Grid.SetColumn(headshot, 0);
				headshot.SetBinding(CachedImage.SourceProperty, nameof(RosteredPlayerViewModel.HeadshotImageUrl));
				imageFrame.Content = headshot;
				grid.Children.Add(imageFrame);

				var lastNameLabel = new Label {
					FontSize = 14,
					HorizontalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = TextAlignment.Center
				};
				Grid.SetRow(lastNameLabel, 1);
				Grid.SetColumnSpan(lastNameLabel, 3);
				lastNameLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.LastName));
				grid.Children.Add(lastNameLabel);

				container.Children.Add(grid);
				return container;
			});
		}

		private object FindResource(string key) {
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
