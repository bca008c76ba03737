/*
 * Shows a bid group as a list of typed rows (section headers, the primary requested player,
 * contingency players, drop players and "add" rows), each drawn by its own view through a nested
 * template selector. Off iOS, the constructor creates the view model, installs that selector and
 * feeds the list from the view model's items; on iOS the list is hidden instead. Each time the
 * page appears, a view-model command refreshes its data, and when the page disappears the bid
 * group is submitted, but only if the view model reports its options finished.
 */
using Guillotine.PopupPages;
using Guillotine.Shared.Models;
using Guillotine.Shared.PubSubMessages;
using Guillotine.Shared.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAABCreateBidGroupLandingPage : ContentPage
    {
        /// <summary>
        /// Maps each BidGroupMapItem to a row view by pairing a predicate on the item's flags with
        /// a factory for the view.
        /// </summary>
        private class Templates : TemplateSelector<BidGroupMapItem>
        {
            public Templates()
            {
                // Templates are registered only off iOS, so on iOS this selector holds none, which
                // matches the constructor hiding the list there.
                if (!DeviceInfo.CurrentPlatform.Equals(DevicePlatform.iOS))
                {
                    this.SelectTemplate((item) => item.IsPrimaryPlayerHeaderItem, () => new PrimaryPlayerHeader());
                    // The add rows for primary, contingency and drop players all use the same
                    // AddPlayer view and differ only in the flag that selects them.
                    this.SelectTemplate((item) => item.IsAddPrimaryPlayerItem, () => new AddPlayer());
                    // Each display property is bound to RequestedPlayer with the item as source.
                    // Injury status, position code and bid amount also have setters, so a change
                    // made in the control is written back into RequestedPlayer. ColorProperty is
                    // bound by a string path instead.
                    this.SelectTemplate((item) => item.IsPrimaryPlayerItem, () => new BidGroupMapPlayer()
                        .Bind(BidGroupMapPlayer.ColorProperty, "RequestedPlayer.PositionColor")
                        .Bind<BidGroupMapPlayer, string>(BidGroupMapPlayer.HeadshotImageUrlProperty, item => item.RequestedPlayer.HeadshotImageUrl, source: item => item)
                        .Bind<BidGroupMapPlayer, string>(BidGroupMapPlayer.PlayerNameProperty, item => item.RequestedPlayer.FullName, source: item => item)
                        .Bind<BidGroupMapPlayer, string>(BidGroupMapPlayer.InjuryStatusProperty, item => item.RequestedPlayer.InjuryStatus, (bindable, data) => bindable.RequestedPlayer.InjuryStatus = data, item => item)
                        .Bind<BidGroupMapPlayer, Color>(BidGroupMapPlayer.PositionColorProperty, item => item.RequestedPlayer.PositionColor, source: item => item)
                        .Bind<BidGroupMapPlayer, string>(BidGroupMapPlayer.PositionCodeProperty, item => item.RequestedPlayer.PositionCode, (bindable, data) => bindable.RequestedPlayer.PositionCode = data, item => item)
                        .Bind<BidGroupMapPlayer, string>(BidGroupMapPlayer.NFLTeamLogoSourceFilenameProperty, item => item.RequestedPlayer.NFLTeamLogoSourceFilename, source: item => item)
                        .Bind<BidGroupMapPlayer, int>(BidGroupMapPlayer.BidAmountProperty, item => item.RequestedPlayer.BidAmount, (bindable, data) => bindable.RequestedPlayer.BidAmount = data, item => item));

                    this.SelectTemplate((item) => item.IsContingencyPlayersHeaderItem, () => new ContingencyPlayerHeader());
                    // Contingency rows use the same RequestedPlayer bindings as the primary row,
                    // but through the Player view rather than BidGroupMapPlayer.
                    this.SelectTemplate((item) => item.IsContingencyPlayerItem, () => new Player()
                        .Bind(Player.ColorProperty, "RequestedPlayer.PositionColor")
                        .Bind<Player, string>(Player.HeadshotImageUrlProperty, item => item.RequestedPlayer.HeadshotImageUrl, source: item => item)
                        .Bind<Player, string>(Player.PlayerNameProperty, item => item.RequestedPlayer.FullName, source: item => item)
                        .Bind<Player, string>(Player.InjuryStatusProperty, item => item.RequestedPlayer.InjuryStatus, (bindable, data) => bindable.RequestedPlayer.InjuryStatus = data, item => item)
                        .Bind<Player, string>(Player.PositionCodeProperty, item => item.RequestedPlayer.PositionCode, (bindable, data) => bindable.RequestedPlayer.PositionCode = data, item => item)
                        .Bind<Player, string>(Player.NFLTeamLogoSourceFilenameProperty, item => item.RequestedPlayer.NFLTeamLogoSourceFilename, source: item => item)
                        .Bind<Player, int>(Player.BidAmountProperty, item => item.RequestedPlayer.BidAmount, (bindable, data) => bindable.RequestedPlayer.BidAmount = data, item => item)
                        .Bind<Player, Color>(Player.PositionColorProperty, item => item.RequestedPlayer.PositionColor, source: item => item));
                    this.SelectTemplate((item) => item.IsAddContingencyPlayersItem, () => new AddPlayer());

                    this.SelectTemplate((item) => item.IsDropPlayersHeaderItem, () => new DropPlayerHeader());
                    // Drop rows read from DropPlayer rather than RequestedPlayer and bind no bid
                    // amount.
                    this.SelectTemplate((item) => item.IsDropPlayerItem, () => new Player()
                        .Bind(Player.ColorProperty, "DropPlayer.PositionColor")
                        .Bind<Player, Color>(Player.PositionColorProperty, item => item.DropPlayer.PositionColor, source: item => item)
                        .Bind<Player, string>(Player.HeadshotImageUrlProperty, item => item.DropPlayer.HeadshotImageUrl, source: item => item)
                        .Bind<Player, string>(Player.PlayerNameProperty, item => item.DropPlayer.FullName, source: item => item)
                        .Bind<Player, string>(Player.InjuryStatusProperty, item => item.DropPlayer.InjuryStatus, (bindable, data) => bindable.DropPlayer.InjuryStatus = data, item => item)
                        .Bind<Player, string>(Player.PositionCodeProperty, item => item.DropPlayer.PositionCode, (bindable, data) => bindable.DropPlayer.PositionCode = data, item => item)
                        .Bind<Player, string>(Player.NFLTeamLogoSourceFilenameProperty, item => item.DropPlayer.NFLTeamLogoSourceFilename, source: item => item));
                    this.SelectTemplate((item) => item.IsAddDropPlayersItem, () => new AddPlayer());
                }
            }
        }

        /// <summary>
        /// Kept so the lifecycle overrides can run the commands of the same view model the page
        /// binds to.
        /// </summary>
        private FAABCreateBidGroupLandingPageViewModel _viewModel;

        public FAABCreateBidGroupLandingPage()
        {
            InitializeComponent();

            // The binding context is set before the platform check, so the page has a view model
            // on iOS as well.
            this.BindingContext = _viewModel = new FAABCreateBidGroupLandingPageViewModel()
            {

            };

            if (!DeviceInfo.CurrentPlatform.Equals(DevicePlatform.iOS))
            {
                this.BindingContext = this._viewModel;
                // Clearing ItemsSource before the template is swapped, then setting it again,
                // makes the list build its rows with the new selector.
                this.BidGroupListView.ItemsSource = null;
                this.BidGroupListView.ItemTemplate = new Templates();
                this.BidGroupListView.ItemsSource = _viewModel.items;
            }
            else
            {
                // Nothing else is set up for the list on iOS; hiding it keeps an unconfigured list
                // off screen.
                this.BidGroupListView.IsVisible = false;
            }
        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, not just the first, so data is reloaded when the user
            // returns from another page.
            this._viewModel.UpdateAppearingInfoCommand.Execute(null);
        }

        protected override async void OnDisappearing()
        {
            // Submission happens only when FinishedOptions is true. The method is async void, so
            // the page's disappearance goes ahead without waiting for the submission to finish.
            if (this._viewModel.FinishedOptions == true)
                await this._viewModel.DoSubmissionCommand.ExecuteAsync();
            else
                return;
        }
    }
}
