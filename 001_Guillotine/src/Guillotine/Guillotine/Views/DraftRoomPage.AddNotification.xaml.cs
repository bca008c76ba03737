/*
 * Sets up the draft room page with its view model, makes a long press on a list item toggle that
 * item's notification, and then runs a notification step chosen by the shared
 * TokenResult.NotificationAction value. LoadAddNotification acts on Nothing, Question or Add and
 * then sets the value to DontDemmand, which none of its branches handle. DoNotDoAnything is
 * registered as the cancel callback and sets the value to Question, so a later load shows an alert
 * instead.
 */
using Guillotine.Services;
using Guillotine.Shared;
using Guillotine.ViewModels;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DraftRoomPage : ContentPage
    {
        private double prevHeight;

        public DraftRoomPage()
        {
            InitializeComponent();
            var vm = new DraftRoomPageViewModel();
            vm.Navigation = this.Navigation;
            BindingContext = vm;
            // Items that are not ViewInDraftModel are ignored.
            lvDraftRoom.ItemLongPressCommand = new Command((object s) => 
            {
                Xamarin.Forms.ListView list = this.FindByName("lvDraftRoom") as Xamarin.Forms.ListView ?? default(global::Xamarin.Forms.ListView);
                if (list != null)
                {
                    var viewInDraftModel = s as ViewInDraftModel;
                    if(viewInDraftModel != null)
                        vm.AddRemoveNotification(viewInDraftModel);
                }
            });

            // LoadAddNotification is async void, so the constructor does not wait for it; it must
            // come after BindingContext is set because the Add branch reads it.
            LoadAddNotification();
        }

        private async void LoadAddNotification()
        {
            // Registered before AddNotification can run, so a cancel is routed to DoNotDoAnything.
            DependencyService.Get<INotifications>().UserCancelledAddingNotification = new Command(DoNotDoAnything);
            if (TokenResult.NotificationAction == ActionNotification.Nothing)
            {
                var nm = new NotificationsManager();
                if (await nm.BeforeAddDraftNotification())
                {
                    DependencyService.Get<INotifications>().AddNotification();
                }
                // Set whether or not the prompt succeeded.
                TokenResult.NotificationAction = ActionNotification.DontDemmand;
            }
            else if (TokenResult.NotificationAction == ActionNotification.Question)
            {
                await App.Current.MainPage.DisplayAlert("Attention", "Add you dont know during sleepy mode", "OK");
                TokenResult.NotificationAction = ActionNotification.DontDemmand;
            }
            else if (TokenResult.NotificationAction == ActionNotification.Add)
            {
                var not = TokenResult.NotificationAdd;
                TokenResult.NotificationAction  = ActionNotification.DontDemmand;
                var vm = BindingContext as DraftRoomPageViewModel;
                vm.AddRemoveNotification(not);
            }
        }

        private async void DoNotDoAnything()
        {
            await App.Current.MainPage.DisplayAlert("Notification", "We will ask you later", "OK");
            TokenResult.NotificationAction = ActionNotification.Question;
        }
    }
}
