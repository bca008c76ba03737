/*
 * Builds the page's whole layout in code and binds each control by property name to the view model
 * that the constructor sets as BindingContext, so commands and state live in the view model. Page
 * appearing and disappearing, and list item dragging, reach view model commands through
 * EventToCommandBehavior. The layout has to be built before the selection handler is attached,
 * because the list field is only created inside InitializeLayout. The selection handler then
 * removes newly selected items again, so taps on list rows do not leave a highlight.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Behaviors;
using Syncfusion.ListView.XForms;
using Guillotine.ViewModels;
using Guillotine.Shared.Models;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAABCreateBidGroupLandingPage : ContentPage
    {
        #region Fields

        /// <summary>
        /// Kept as a field so the constructor can attach SelectionChanged once InitializeLayout has
        /// created the list.
        /// </summary>
        private SfListView bidGroupMap;
        private ActivityIndicator ActivityIndicator;

        #endregion

        #region Constructor

        public FAABCreateBidGroupLandingPage()
        {
            // Must run first: otherwise bidGroupMap is still null when SelectionChanged is
            // subscribed below.
            InitializeLayout();

            // A failure here is only written to debug output. If the view model constructor
            // throws, the page still shows but has no BindingContext and no selection handler.
            try
            {
                // Perform bindings
                BindingContext = new FAABCreateBidGroupLandingViewModel();

                bidGroupMap.SelectionChanged += BidGroupMap_SelectionChanged;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("MY MESSAGE=" + ex.Message);
            }
        }

        #endregion

        #region Layout

        private void InitializeLayout()
        {
            var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(FAABCreateBidGroupLandingViewModel.PageAppearingCommand));
            Behaviors.Add(appearingBehavior);
            var disappearingBehavior = new EventToCommandBehavior { EventName = nameof(Disappearing) };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(FAABCreateBidGroupLandingViewModel.PageDisappearingCommand));
            Behaviors.Add(disappearingBehavior);

            var backButton = new Button { Text = "Back" };
            backButton.SetBinding(Button.CommandProperty, nameof(FAABCreateBidGroupLandingViewModel.BackCommand));

            var leagueBalancesButton = new Button { Text = "League FAAB Balances" };
            leagueBalancesButton.SetBinding(Button.CommandProperty, nameof(FAABCreateBidGroupLandingViewModel.ShowLeagueFAABBalancesCommand));

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { backButton, leagueBalancesButton }
            };

            var teamBalanceLabel = new Label();
            // This path is a plain string into a nested object, unlike the nameof paths elsewhere,
            // so renaming either property breaks the binding without a compile error.
            teamBalanceLabel.SetBinding(Label.TextProperty, "FAABCreateBidGroupLandingVMObject.TeamFAABBalance");
            var teamBalanceTap = new TapGestureRecognizer();
            // Tapping the team balance runs the same command as the League FAAB Balances button.
            teamBalanceTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FAABCreateBidGroupLandingViewModel.ShowLeagueFAABBalancesCommand));
            teamBalanceLabel.GestureRecognizers.Add(teamBalanceTap);

            var videoLink = new Label { Text = "Watch the tutorial video", TextDecorations = TextDecorations.Underline };
            var videoTap = new TapGestureRecognizer();
            videoTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FAABCreateBidGroupLandingViewModel.VideoHyperlinkCommand));
            videoLink.GestureRecognizers.Add(videoTap);

            var tutorialVideoPanel = new StackLayout { Children = { videoLink } };
            tutorialVideoPanel.SetBinding(VisualElement.IsVisibleProperty, nameof(FAABCreateBidGroupLandingViewModel.ShowTutorialVideoPanel));

            // With OnHold, dragging starts after a long press on an item. The template method is
            // called to build each item's view.
            bidGroupMap = new SfListView
            {
                DragStartMode = DragStartMode.OnHold,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(LoadBidGroupMapItemTemplate)
            };
            bidGroupMap.SetBinding(SfListView.ItemsSourceProperty, nameof(FAABCreateBidGroupLandingViewModel.BidGroupMapItems));
            // Drag events go straight to the view model command, which holds any reordering logic.
            var itemDraggingBehavior = new EventToCommandBehavior { EventName = nameof(SfListView.ItemDragging) };
            itemDraggingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(FAABCreateBidGroupLandingViewModel.BidGroupMapItemDraggedCommand));
            bidGroupMap.Behaviors.Add(itemDraggingBehavior);

            var createBidGroupButton = new Button { Text = "Create Bid Group" };
            createBidGroupButton.SetBinding(Button.CommandProperty, nameof(FAABCreateBidGroupLandingViewModel.CreateBidGroupCommand));
            // Whether the button is enabled and how it looks are both decided by the view model.
            createBidGroupButton.SetBinding(VisualElement.IsEnabledProperty, nameof(FAABCreateBidGroupLandingViewModel.CanCreateBidGroup));
            createBidGroupButton.SetBinding(NavigableElement.StyleProperty, nameof(FAABCreateBidGroupLandingViewModel.CreateBidGroupButtonStyle));

            ActivityIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // IsBusy drives both properties, so the spinner is hidden whenever it is not running.
            ActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(FAABCreateBidGroupLandingViewModel.IsBusy));
            ActivityIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(FAABCreateBidGroupLandingViewModel.IsBusy));

            // Both children go into the grid's single cell, so the indicator is drawn over the
            // content, centred, because it is added after it.
            var grid = new Grid();
            grid.Children.Add(new StackLayout
            {
                Children = { header, teamBalanceLabel, tutorialVideoPanel, bidGroupMap, createBidGroupButton }
            });
            grid.Children.Add(ActivityIndicator);

            Content = grid;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears the first newly added item from the selection. For example, a tap on a row adds
        /// it to SelectedItems, and this removes it again at once.
        /// </summary>
        private void BidGroupMap_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var listView = bidGroupMap;
            if (e.AddedItems.Count > 0)
                listView.SelectedItems.Remove(e.AddedItems[0]);
        }

        #endregion
    }
}
