/*
 * Builds a data template that renders each banner-ad item as a full-size tappable image whose tap
 * runs a command with that item.
 */
using Xamarin.Forms;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using MvvmHelpers;
using Syncfusion.Data;
using Guillotine.Shared;

namespace Guillotine.Views
{
    public partial class LeagueScoreboardPage : ContentPage
    {
        private DataTemplate CreateBannerAdTemplate()
        {
            // The factory runs once per rendered item, so every item gets its own button and
            // bindings.
            return new DataTemplate(() =>
            {
                var bannerButton = new ImageButton
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Each button binds to a freshly created view model instance, not to the page's
                // binding context.
                bannerButton.SetBinding(ImageButton.CommandProperty, new Binding("MoreInfoCommand", source: new LeagueScoreboardViewModel()));
                // The "." path passes the whole bound item, such as the banner ad, as the command
                // parameter.
                bannerButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                bannerButton.SetBinding(ImageButton.SourceProperty, new Binding(nameof(MobileBannerAd.ImageUrl)));
                return bannerButton;
            });
        }
    }
}
