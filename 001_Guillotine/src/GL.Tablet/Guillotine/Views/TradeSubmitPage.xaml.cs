/*
 * Builds, in code, the row template for a list of rostered players, where each row is a horizontal
 * strip of labels and images bound by property name to a RosteredPlayerViewModel item.
 */
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Extensions;
using Syncfusion.SfListView.XForms;

using Guillotine.Shared.Models;

namespace Guillotine.Views
{
  public partial class TradeSubmitPage : ContentPage
  {
    private static DataTemplate CreateRosteredPlayerTemplate()
    {
      // Xamarin.Forms runs this factory each time it needs a new row view, so every row gets its
      // own controls and bindings, resolved against that row's item as binding context.
      return new DataTemplate(() =>
      {
        var positionLabel = new Label();
        // nameof keeps these property names checked at compile time, but binding still happens at
        // runtime, so a missing property on the context leaves the control blank rather than
        // throwing.
        positionLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.Position));
        // One item property supplies the text and another the background, so a position shows as a
        // coloured badge.
        positionLabel.SetBinding(VisualElement.BackgroundColorProperty, nameof(RosteredPlayerViewModel.PositionColor));

        var nameLabel = new Label();
        nameLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.FullName));

        var teamLogoImage = new Image();
        teamLogoImage.SetBinding(Image.SourceProperty, nameof(RosteredPlayerViewModel.NFLTeamLogoSourceFilename));

        var homeAwayLabel = new Label();
        homeAwayLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.HomeAwayIndicator));

        var opponentLogoImage = new Image();
        opponentLogoImage.SetBinding(Image.SourceProperty, nameof(RosteredPlayerViewModel.OpponentNFLTeamLogoSourceFilename));

        var healthStatusImage = new Image();
        healthStatusImage.SetBinding(Image.SourceProperty, nameof(RosteredPlayerViewModel.HealthStatusImageSourceFilename));

        var playerNewsImage = new Image();
        playerNewsImage.SetBinding(Image.SourceProperty, nameof(RosteredPlayerViewModel.PlayerNewsImageSource));

        var lastWeekLabel = new Label();
        lastWeekLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.LastWeekFP));

        var averageLabel = new Label();
        averageLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.AvgFP));

        var projectedLabel = new Label();
        projectedLabel.SetBinding(Label.TextProperty, nameof(RosteredPlayerViewModel.ProjectedFantasyPointsLabel));

        // The order of Children is the left-to-right order of the row's columns.
        return new StackLayout
        {
          Orientation = StackOrientation.Horizontal,
          Children =
          {
            positionLabel,
            nameLabel,
            teamLogoImage,
            homeAwayLabel,
            opponentLogoImage,
            healthStatusImage,
            playerNewsImage,
            lastWeekLabel,
            averageLabel,
            projectedLabel
          }
        };
      });
    }
  }
}
