/*
 * Builds the row template for a list of bid groups. Each row made by the DataTemplate factory
 * shows a colored position bar, a headshot, a details column and the bid amount, all bound by path
 * to the row's item. Taps on the headshot, name and bid all invoke one edit command taken from the
 * page's own binding context, with the row item as the parameter. Two nested bindable stacks
 * render the item's contingency and drop player lists, using item builders from the same page.
 */
using Guillotine.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPicker.XForms;
using Guillotine.Shared.Models;
using Guillotine.Shared;
using FFImageLoading.Forms;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {
        private DataTemplate CreateBidGroupItemTemplate()
        {
            // The factory lambda runs once per row, so every view and recognizer below is created
            // fresh for each row and never shared between rows.
            return new DataTemplate(() =>
            {
                var positionBar = new BoxView { WidthRequest = 4 };
                positionBar.SetBinding(BoxView.ColorProperty, "PrimaryPlayer.PositionColor");

                var headshot = new CachedImage { HeightRequest = 40, WidthRequest = 40 };
                // Unlike the other fields, the headshot comes from the first entry of the
                // requested players list rather than from PrimaryPlayer.
                headshot.SetBinding(CachedImage.SourceProperty, "BidGroupRequestedPlayers[0].HeadshotImageUrl");

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "PrimaryPlayer.FullName");

                var injuryLabel = new Label();
                injuryLabel.SetBinding(Label.TextProperty, "PrimaryPlayer.InjuryStatus");

                var positionLabel = new Label();
                positionLabel.SetBinding(Label.TextColorProperty, "PrimaryPlayer.PositionColor");
                positionLabel.SetBinding(Label.TextProperty, "PrimaryPlayer.PositionCode");

                var teamLogo = new CachedImage { HeightRequest = 20, WidthRequest = 20 };
                teamLogo.SetBinding(CachedImage.SourceProperty, "PrimaryPlayer.NFLTeamLogoSourceFilename");

                var bidAmountLabel = new Label();
                bidAmountLabel.SetBinding(Label.TextProperty, "PrimaryPlayer.BidAmount");

                var contingencyPlayers = new StackLayout();
                contingencyPlayers.SetBinding(BindableLayout.ItemsSourceProperty, "ContingencyPlayers");
                // Each contingency entry is built by LoadDataTemplate and receives that entry as
                // its binding context.
                BindableLayout.SetItemTemplate(contingencyPlayers, new DataTemplate(LoadDataTemplate));

                var dropPlayers = new StackLayout();
                dropPlayers.SetBinding(BindableLayout.ItemsSourceProperty, "BidGroupDropPlayers");
                BindableLayout.SetItemTemplate(dropPlayers, new DataTemplate(CreateDropPlayerView));

                var headshotTap = new TapGestureRecognizer();
                // With source set to the page, the path walks through the page's BindingContext to
                // reach the command, which the row item's context would not supply; "." then
                // passes the whole bid group item as the parameter.
                headshotTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditBidGroupCommand", source: this));
                headshotTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                headshot.GestureRecognizers.Add(headshotTap);

                var nameTap = new TapGestureRecognizer();
                nameTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditBidGroupCommand", source: this));
                nameTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                nameLabel.GestureRecognizers.Add(nameTap);

                // The bid label gets its own recognizer with the same command and parameter, since
                // one recognizer cannot be attached to several views.
                var bidTap = new TapGestureRecognizer();
                bidTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditBidGroupCommand", source: this));
                bidTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                bidAmountLabel.GestureRecognizers.Add(bidTap);

                // Details stack top to bottom: name, then a horizontal line of position code, team
                // logo and injury status, then the contingency and drop player lists.
                var details = new StackLayout
                {
                    Children =
                    {
                        nameLabel,
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { positionLabel, teamLogo, injuryLabel }
                        },
                        contingencyPlayers,
                        dropPlayers
                    }
                };

                // The row runs left to right as bar, headshot, details and bid amount.
                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { positionBar, headshot, details, bidAmountLabel }
                };
            });
        }
    }
}
