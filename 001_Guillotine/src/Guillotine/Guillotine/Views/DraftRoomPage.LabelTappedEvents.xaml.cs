/*
 * Ties the draft room page to its view model's label-tap events, attaching two handlers while the
 * page is shown and removing them when it leaves, so taps reach the page only while it is visible.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Guillotine.ViewModels;
using Guillotine.Utility;
using Guillotine.ViewModelModels;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DraftRoomPage : ContentPage
    {
        public DraftRoomPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The BindingContext must already be a DraftRoomViewModel when the page appears; any other
        /// type makes the cast throw.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Console.WriteLine("DraftRoomPage.OnAppearing");
            ((DraftRoomViewModel)this.BindingContext)
                    .DraftPicksTemplateLabelTapped += ShowTeamRoster;
            ((DraftRoomViewModel)this.BindingContext)
                .RosterTemplatePlayerLabelTapped += LaunchPlayerPreview;
        }

        /// <summary>
        /// Removing the same handlers here stops each new appearance from adding another copy,
        /// which would make one tap run a handler twice.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Console.WriteLine("DraftRoomPage.OnDisappearing");
            ((DraftRoomViewModel)this.BindingContext)
                    .DraftPicksTemplateLabelTapped -= ShowTeamRoster;
            ((DraftRoomViewModel)this.BindingContext)
                .RosterTemplatePlayerLabelTapped -= LaunchPlayerPreview;
        }
    }
}
