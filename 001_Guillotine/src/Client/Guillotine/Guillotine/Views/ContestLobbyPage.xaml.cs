/*
 * Subscribes to a push topic keyed by the database id each time the page appears, then builds and
 * binds a view model only once, guarded by the shared DataStore flag. When a secondary location
 * update is pending, it awaits a region challenge before marking the lobby loaded. On Android,
 * leaving the page resets the count and expanded-view flag of the DataStore's view model.
 */
using Guillotine.Shared.Models;
using Guillotine.Shared.ViewModels;
using Guillotine.ViewModels;
using Guillotine.Views.BottomPopups;
using Plugin.FirebasePushNotification;
using MvvmHelpers;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using Syncfusion.DataSource.Extensions;
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class ContestLobbyPage : ContentPage
    {
        ContestLobbyViewModel contestLobbyViewModel;
        private string _stringPath;
        private void Close_Clicked_1(object sender, EventArgs e)
        {
            // Replacing MainPage drops the whole navigation stack instead of popping this page.
            Application.Current.MainPage = new NavigationPage(new DashboardPage());
        }
        public ContestLobbyPage()
        {
            InitializeComponent();
        }
        protected async override void OnAppearing() 
        { 
            base.OnAppearing();
            // Runs before the loaded check, so the subscribe call repeats on every appearance.
            CrossFirebasePushNotification.Current.Subscribe("LeagueCreated" + App.DatabaseId);

            // Once set, later appearances keep the existing BindingContext and skip rebuilding.
            if(Guillotine.Shared.DataStore.Current.LobbyLoaded == true)
            { 
                return; 
            }

            IsBusy = true;

            contestLobbyViewModel = new ContestLobbyViewModel();
            BindingContext = contestLobbyViewModel;

            if (Guillotine.Shared.DataStore.Current.UpdateSecondaryLocation != null) 
            {
                await contestLobbyViewModel.RegionChallenge();
            }

            // Set only after the optional awaited region challenge returns.
            Guillotine.Shared.DataStore.Current.LobbyLoaded = true;

            IsBusy = false;
        }
        protected async override void OnDisappearing() 
        { 
            base.OnDisappearing();

            if (Device.RuntimePlatform == Device.Android)
            {
                // Resets the view model held in DataStore, which is not necessarily the one this
                // page created.
                Guillotine.Shared.DataStore.Current.ContestLobbyViewModel.Count = 0;
                Guillotine.Shared.DataStore.Current.ContestLobbyViewModel.IsExpandedViewVisible = true;
            }
        }
        private DataTemplate CreateExpandedLeaguesTemplate()
        {
            return new DataTemplate(() =>
            {
                var leaguesView = new CollectionView
                {
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Always,
                    ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                    ItemTemplate = CreateLeagueItemTemplate()
                };
                // Each row's ItemsSource is the Leagues collection of its
                // GuillotineMobile_ContestLobbyLeagueExpanded item.
                leaguesView.SetBinding(ItemsView.ItemsSourceProperty, nameof(GuillotineMobile_ContestLobbyLeagueExpanded.Leagues));

                var expandedLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 10,
                    HeightRequest = 200,
                    Orientation = StackOrientation.Horizontal
                };
                // Binds to the nearest ancestor whose BindingContext is a ContestLobbyViewModel,
                // so all expanded rows follow one page-level flag.
                expandedLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                    nameof(ContestLobbyViewModel.IsExpandedViewVisible),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ContestLobbyViewModel))));
                expandedLayout.Children.Add(leaguesView);

                return new ViewCell { View = expandedLayout };
            });
        }
    }
}
