/*
 * Builds the row template for a list of free agents up for first-come pickup. Each row is a Grid
 * holding three horizontal lines of labels and images, each bound to a property of the row's item.
 * The factory lambda runs for each row the list creates, so every row gets its own controls bound
 * to its own item.
 */
using Guillotine.Shared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
	public partial class FCFSAddPlayerPage : ContentPage
	{
		private DataTemplate CreateFreeAgentTemplate()
		{
			return new DataTemplate(() =>
			{
				var row = new Grid();
				// IsEnabledProperty is the bindable property Grid inherits from VisualElement, so
				// a false AllowFCFSPickup disables the whole row along with its children.
				row.SetBinding(IsEnabledProperty, nameof(FreeAgentForPickup.AllowFCFSPickup));

				var fullNameLabel = new Label();
				fullNameLabel.SetBinding(Label.TextProperty, nameof(FreeAgentForPickup.FullName));

				var positionLabel = new Label();
				positionLabel.SetBinding(Label.TextProperty, nameof(FreeAgentForPickup.Position), BindingMode.TwoWay);

				var positionFrame = new Frame { Content = positionLabel };
				// The label sits inside a Frame so that PositionColor can tint a badge behind the
				// position text.
				positionFrame.SetBinding(BackgroundColorProperty, nameof(FreeAgentForPickup.PositionColor));

				var teamLogo = new Image();
				teamLogo.SetBinding(Image.SourceProperty, nameof(FreeAgentForPickup.NFLTeamLogoSourceFilename));

				var homeAwayLabel = new Label();
				homeAwayLabel.SetBinding(Label.TextProperty, nameof(FreeAgentForPickup.HomeAwayIndicator));

				var opponentLogo = new Image();
				opponentLogo.SetBinding(Image.SourceProperty, nameof(FreeAgentForPickup.OpponentNFLTeamLogoSourceFilename));

				var healthStatusImage = new Image();
				healthStatusImage.SetBinding(Image.SourceProperty, nameof(FreeAgentForPickup.HealthStatusImageSourceFilename));

				var playerNewsImage = new Image();
				playerNewsImage.SetBinding(Image.SourceProperty, nameof(FreeAgentForPickup.PlayerNewsImageSource));

				var lastWeekLabel = new Label();
				lastWeekLabel.SetBinding(Label.TextProperty, nameof(FreeAgentForPickup.LastWeekFP), BindingMode.TwoWay);

				var averageLabel = new Label();
				averageLabel.SetBinding(Label.TextProperty, nameof(FreeAgentForPickup.AvgFP), BindingMode.TwoWay);

				var ownedLabel = new Label();
				ownedLabel.SetBinding(Label.TextProperty, nameof(FreeAgentForPickup.OwnedPercentageFormatted));

				var projectedLabel = new Label();
				projectedLabel.SetBinding(Label.TextProperty, nameof(FreeAgentForPickup.ProjectedFantasyPointsLabel));

				// Line order is name with position badge, then the matchup (team, home/away,
				// opponent, health, news), then the stats (last week, average, owned, projected).
				row.Children.Add(new StackLayout
				{
					Children =
					{
						new StackLayout
						{
							Orientation = StackOrientation.Horizontal,
							Children = { fullNameLabel, positionFrame }
						},
						new StackLayout
						{
							Orientation = StackOrientation.Horizontal,
							Children = { teamLogo, homeAwayLabel, opponentLogo, healthStatusImage, playerNewsImage }
						},
						new StackLayout
						{
							Orientation = StackOrientation.Horizontal,
							Children = { lastWeekLabel, averageLabel, ownedLabel, projectedLabel }
						}
					}
				});

				return row;
			});
		}
	}
}
