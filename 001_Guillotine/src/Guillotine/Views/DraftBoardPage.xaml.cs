/*
 * Builds the draft board page from its XAML, then binds its spinner, grid and collection view to
 * view-model properties by path. The paths come from DraftBoardViewModel names, but they resolve
 * against whatever BindingContext the page ends up with.
 */
using System.Net.NetworkInformation;

using Guillotine.Models;
using Guillotine.Services;
using Guillotine.ViewModels;

using FFImageLoading.Forms;

using Newtonsoft.Json;
using Guillotine.Shared.Models;
using Guillotine.ViewModelModels;

using Plugin.FirebasePushNotification;

using Rg.Plugins.Popup.Services;

using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using MvvmHelpers;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\DraftBoardPage.xaml")]
    public partial class DraftBoardPage : ContentPage
    {
        public DraftBoardPage()
        {
            InitializeComponent();
            // This has to run after InitializeComponent, which creates the named elements being
            // bound.
            SetLayoutBindings();
        }

        private void SetLayoutBindings()
        {
            // IsBusy drives both IsRunning and IsVisible, so the spinner spins and shows only
            // while busy.
            ActivityIndicator.SetBinding(Xamarin.Forms.ActivityIndicator.IsRunningProperty, nameof(DraftBoardViewModel.IsBusy));
            ActivityIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(DraftBoardViewModel.IsBusy));
            DraftBoardGrid.SetBinding(VisualElement.IsVisibleProperty, nameof(DraftBoardViewModel.DraftBoardGridIsVisible));
            // The collection view's items come from the DraftBoard property.
            DraftBoardCollectionView.SetBinding(ItemsView.ItemsSourceProperty, nameof(DraftBoardViewModel.DraftBoard));
        }
    }
}
