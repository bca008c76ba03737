/*
 * Code-behind for the contest lobby page. It creates a ContestLobbyViewModel as the binding
 * context, binds the banner carousel and the compact and expanded league lists to it, and turns
 * user input into view-model changes. The two range sliders copy their bounds into the view model
 * as invariant-culture strings and then call ApplyFilter with the name of the bound that moved.
 * Swipe events on the compact list write a swipe offset into the first league row. On each
 * appearance the swipe handlers are attached again, and values read from SecureStorage decide
 * whether the banner, the swipe demo row and the coming-soon message show.
 */
namespace Guillotine.Views
{
    using System;
    using System.Globalization;

    using Guillotine.Controls;
    using Guillotine.Services;
    using Guillotine.Shared.Enums;
    using Guillotine.Shared.Models;
    using Guillotine.ViewModels;
    using Syncfusion.ListView.XForms;
    using Xamarin.CommunityToolkit.UI.Views;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ContestLobbyPage : ContentPage
    {
        public ContestLobbyPage()
        {
            this.InitializeComponent();

            // Every handler below casts BindingContext back to ContestLobbyViewModel, so setting a
            // context of another type would make those casts throw.
            this.BindingContext = new ContestLobbyViewModel();
            // The bindings use property paths, which resolve against the view model set just
            // above.
            this.ApplyLayoutBindings();

            this.prizePoolSlider.RangeChanged += this.PrizePoolSlider_RangeChanged;
            this.prizePoolSlider.MinimumRangeReached += this.PrizePoolSlider_MinimumRangeReached;
            this.prizePoolSlider.MaximumRangeReached += this.PrizePoolSlider_MaximumRangeReached;

            this.feeSlider.RangeChanged += this.FeeSlider_RangeChanged;
            this.feeSlider.MinimumRangeReached += this.FeeSlider_MinimumRangeReached;
            this.feeSlider.MaximumRangeReached += this.FeeSlider_MaximumRangeReached;

            // The compact list is given the same view model explicitly as its own binding context.
            this.listLeagues.BindingContext = this.BindingContext;

            // These handlers are attached here and again in OnAppearing. Because OnAppearing
            // removes them before adding them, each one stays attached once after the first
            // appearance.
            this.listLeagues.SwipeStarted += this.ListLeagues_SwipeStarted;
            this.listLeagues.SwipeEnded += this.ListLeagues_SwipeEnded;
            this.listLeagues.SwipeOffsetChanged += this.ListLeagues_SwipeOffsetChanged;

            // This runs on every appearance and calls ApplyFilter with null, so no single slider
            // bound is named as the one that changed.
            this.Appearing += (sender, e) =>
            {
                ((ContestLobbyViewModel)this.BindingContext).ApplyFilter(null);
            };
        }

        /// <summary>
        /// Binds the named lobby controls to the view model.
        /// </summary>
        private void ApplyLayoutBindings()
        {
            // Using nameof keeps each binding path in step with the view-model property name.
            this.BannerCarouselView.SetBinding(ItemsView.ItemsSourceProperty, nameof(ContestLobbyViewModel.BannerItems));

            this.listLeagues.SetBinding(SfListView.ItemsSourceProperty, nameof(ContestLobbyViewModel.Leagues));
            // The compact and expanded lists each bind their visibility to their own flag on the
            // view model.
            this.listLeagues.SetBinding(VisualElement.IsVisibleProperty, nameof(ContestLobbyViewModel.IsCompactViewVisible));

            this.expandedListLeagues.SetBinding(SfListView.ItemsSourceProperty, nameof(ContestLobbyViewModel.LeaguesExpanded));
            this.expandedListLeagues.SetBinding(VisualElement.IsVisibleProperty, nameof(ContestLobbyViewModel.IsExpandedViewVisible));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // In C#, removing a handler that is not attached does nothing. This remove-then-add
            // pair therefore leaves exactly one subscription, whether or not OnDisappearing ran
            // first.
            this.listLeagues.SwipeStarted -= this.ListLeagues_SwipeStarted;
            this.listLeagues.SwipeEnded -= this.ListLeagues_SwipeEnded;
            this.listLeagues.SwipeOffsetChanged -= this.ListLeagues_SwipeOffsetChanged;
            this.listLeagues.SwipeStarted += this.ListLeagues_SwipeStarted;
            this.listLeagues.SwipeEnded += this.ListLeagues_SwipeEnded;
            this.listLeagues.SwipeOffsetChanged += this.ListLeagues_SwipeOffsetChanged;

            // The storage reads are queued and awaited, so OnAppearing returns before they finish.
            // The page first shows with the flag values the view model already holds.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                // Flags change only when the stored lobby view index is the string "1". A missing
                // entry or any other value leaves them as they are. When it is "1", the banner is
                // hidden, and both the swipe demo row and the coming-soon message show unless the
                // coming-soon key holds "1".
                if ((await SecureStorage.GetAsync(
                        KeyService.KeyContestLobbyViewIndex))
                    == "1")
                {
                    ((ContestLobbyViewModel)this.BindingContext).ShowBannerControl = false;

                    ((ContestLobbyViewModel)this.BindingContext).ShowSwipeDemoRow =
                        (await SecureStorage.GetAsync(KeyService
                            .KeyShowPublicLeaguesComingSoonMessage)) != "1";

                    ((ContestLobbyViewModel)this.BindingContext).ShowPublicLeaguesComingSoonMessage =
                        (await SecureStorage.GetAsync(KeyService
                            .KeyShowPublicLeaguesComingSoonMessage)) != "1";
                }
            });
        }

        /// <summary>
        /// Only the end of a swipe on the first row is handled. Swipes on any other row return
        /// without changes.
        /// </summary>
        private void ListLeagues_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            if (e.ItemIndex == 0)
            {
                var rowData = ((ContestLobbyViewModel)this.BindingContext).Leagues[0];

                if (e.ItemIndex > -1)
                {
                    // Math.Abs stores the offset without its sign, so an end offset of -120 is
                    // saved as 120. The row is then written back into Leagues at the same index.
                    rowData.SwipeOffset = Math.Abs(e.Offset);
                    ((ContestLobbyViewModel)this.BindingContext).Leagues[e.ItemIndex] = rowData;
                }

                return;
            }
        }

        /// <summary>
        /// Every offset change updates the first league row, whichever row is being swiped, and
        /// keeps the value non-negative.
        /// </summary>
        private void ListLeagues_SwipeOffsetChanged(object sender, SwipeOffsetChangedEventArgs e)
        {
            var rowData = ((ContestLobbyViewModel)this.BindingContext).Leagues[0];
            rowData.SwipeOffset = Math.Abs(e.Offset);
            ((ContestLobbyViewModel)this.BindingContext).Leagues[0] = rowData;
        }

        /// <inheritdoc/>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // The swipe handlers are removed while the page is hidden. OnAppearing attaches them
            // again.
            var sfListView = this.listLeagues;

            if (sfListView != null)
            {
                this.listLeagues.SwipeStarted -= this.ListLeagues_SwipeStarted;
                this.listLeagues.SwipeEnded -= this.ListLeagues_SwipeEnded;
                this.listLeagues.SwipeOffsetChanged -= this.ListLeagues_SwipeOffsetChanged;
            }
        }

        /// <inheritdoc/>
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back button, so back does nothing while
            // App.AppCurrentPage is ContestLobby. Returning false lets the default back navigation
            // run.
            if (App.AppCurrentPage == App.AppPage.ContestLobby)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles the swipe started.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void ListLeagues_SwipeStarted(object sender, EventArgs e)
        {
            var rowData = ((ContestLobbyViewModel)this.BindingContext).Leagues[0];
            // At swipe start the first row gets a fixed offset of 235. Later offset-change events
            // replace it with the live value.
            rowData.SwipeOffset = 235F;
            ((ContestLobbyViewModel)this.BindingContext).Leagues[0] = rowData;
        }

        /// <summary>
        /// Handles the prize pool slider range changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        private void PrizePoolSlider_RangeChanged(object sender, string changedValue)
        {
            // Events without a sender are ignored.
            if (sender is null)
            {
                return;
            }

            var rangeSliderView = sender as RangeSliderView;

            // The view model holds the bounds as strings, so the slider values are formatted the
            // same way before comparing. With the invariant culture a bound of 2.5 is always
            // "2.5", never "2,5". Both bounds are written and the filter runs only if one of them
            // differs, so a repeated event with min 10 and max 500 filters just once.
            if ((((ContestLobbyViewModel)this.BindingContext).PrizePoolMin
                 != rangeSliderView.MinimumValue.ToString(CultureInfo.InvariantCulture))
                || (((ContestLobbyViewModel)this.BindingContext).PrizePoolMax
                    != rangeSliderView.MaximumValue.ToString(CultureInfo.InvariantCulture)))
            {
                ((ContestLobbyViewModel)this.BindingContext)
                    .PrizePoolMin = rangeSliderView.MinimumValue.ToString(CultureInfo.InvariantCulture);
                ((ContestLobbyViewModel)this.BindingContext)
                    .PrizePoolMax = rangeSliderView.MaximumValue.ToString(CultureInfo.InvariantCulture);

                // A changedValue of "Min" names PrizePoolMin to the filter. Any other value, null
                // included, names PrizePoolMax.
                if (changedValue == "Min")
                {
                    ((ContestLobbyViewModel)this.BindingContext).ApplyFilter("PrizePoolMin");
                }
                else
                {
                    ((ContestLobbyViewModel)this.BindingContext).ApplyFilter("PrizePoolMax");
                }
            }
        }

        /// <summary>
        /// Handles the prize pool slider minimum range reached.
        /// </summary>
        /// <param name="sender">Sender.</param>
        private void PrizePoolSlider_MinimumRangeReached(object sender, string e)
        {
        }

        /// <summary>
        /// Handles the prize pool slider maximum range reached.
        /// </summary>
        /// <param name="sender">Sender.</param>
        private void PrizePoolSlider_MaximumRangeReached(object sender, string e)
        {
        }

        /// <summary>
        /// Handles the fee slider range changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="changedValue">Changed value.</param>
        private void FeeSlider_RangeChanged(object sender, string changedValue)
        {
            if (sender is null)
            {
                return;
            }

            var rangeSliderView = sender as RangeSliderView;

            // This mirrors the prize pool handler for the fee bounds: the view model is written
            // and filtered only when FeeMin or FeeMax differs from the slider's invariant-culture
            // values.
            if ((((ContestLobbyViewModel)this.BindingContext).FeeMin
                 != rangeSliderView.MinimumValue.ToString(CultureInfo.InvariantCulture))
                || (((ContestLobbyViewModel)this.BindingContext).FeeMax
                    != rangeSliderView.MaximumValue.ToString(CultureInfo.InvariantCulture)))
            {
                ((ContestLobbyViewModel)this.BindingContext).FeeMin =
                    rangeSliderView.MinimumValue.ToString(CultureInfo.InvariantCulture);

                ((ContestLobbyViewModel)this.BindingContext).FeeMax =
                    rangeSliderView.MaximumValue.ToString(CultureInfo.InvariantCulture);

                // "Min" reports FeeMin as the changed bound. Every other value reports FeeMax.
                if (changedValue == "Min")
                {
                    ((ContestLobbyViewModel)this.BindingContext).ApplyFilter("FeeMin");
                }
                else
                {
                    ((ContestLobbyViewModel)this.BindingContext).ApplyFilter("FeeMax");
                }
            }
        }

        /// <summary>
        /// Handles the fee slider minimum range reached.
        /// </summary>
        /// <param name="sender">Sender.</param>
        private void FeeSlider_MinimumRangeReached(object sender, string e)
        {
        }

        /// <summary>
        /// Handles the fee slider maximum range reached.
        /// </summary>
        /// <param name="sender">Sender.</param>
        private void FeeSlider_MaximumRangeReached(object sender, string e)
        {
        }
    }
}
