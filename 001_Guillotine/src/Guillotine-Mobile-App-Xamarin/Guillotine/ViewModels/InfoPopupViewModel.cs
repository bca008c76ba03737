/*
 * View model for an info popup. It exposes a title and a single label text for the view to bind
 * to, and wires appearing, disappearing and close commands. Appearing and disappearing do nothing,
 * and closing pops the popup off the navigation stack with animation.
 */
using MvvmHelpers;
using MvvmHelpers.Commands;
using Guillotine.Shared.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfListView.XForms;
using Guillotine.Services;

namespace Guillotine.ViewModels
{
    public class InfoPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Both text fields raise change notifications through SetProperty, so whoever opens the
        /// popup can set them after binding and the view updates.
        /// </summary>
        private string titleText;
        public string TitleText
        {
            get { return titleText; }
            set { this.SetProperty(ref titleText, value); }
        }

        private string label1;
        public string Label1
        {
            get { return label1; }
            set { this.SetProperty(ref label1, value); }
        }

        public AsyncCommand PageAppearingCommand { get; }

        public AsyncCommand PageDisappearingCommand { get; }

        public AsyncCommand CloseCommand { get; }

        public InfoPopupViewModel()
        {
            Title = "Info Popup";
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Disappearing);
            CloseCommand = new AsyncCommand(Close);
        }

        async Task Appearing()
        {

        }

        async Task Disappearing()
        {

        }

        /// <summary>
        /// Passes true to request an animated pop.
        /// </summary>
        async Task Close()
        {
            await NavigationUtility.PopAsync(true);
        }
    }
}
