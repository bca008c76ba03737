using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

using MvvmHelpers;
using MvvmHelpers.Commands;

using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Views;

namespace Guillotine.ViewModels
{
    public class NotificationPageViewModel : ViewModelBase
    {
        UserActivityFeedVM userActivityFeedVMObject;
        public UserActivityFeedVM UserActivityFeedVMObject
        {
            get => userActivityFeedVMObject;
            set => SetProperty(ref userActivityFeedVMObject, value);
        }

        public ObservableRangeCollection<UserActivityItem> Activities { get; set; }
        public AsyncCommand UnreadOnlyCommand { get; }

        bool _showUnreadOnly;
        public bool ShowUnreadOnly
        {
            get => _showUnreadOnly;
            set => SetProperty(ref _showUnreadOnly, value);
        }

        public AsyncCommand PageAppearingCommand { get; }
        public AsyncCommand PageDisappearingCommand { get; }
        public AsyncCommand<UserActivityItem> ActivityTappedCommand { get; }

        public NotificationPageViewModel()
        {
            Title = "Notifications";

            Activities = new ObservableRangeCollection<UserActivityItem>();
            PageAppearingCommand = new AsyncCommand(Appearing);
            PageDisappearingCommand = new AsyncCommand(Back);
            ActivityTappedCommand = new AsyncCommand<UserActivityItem>(ActivityTapped);

            UnreadOnlyCommand = new AsyncCommand(ShowUnreadOnlyView);
        }

        async Task Appearing()
        {
            await Refresh();
        }

        async Task Back()
        {
            if (UserActivityFeedVMObject.UserActivities.Count > 0)
            {
                await GuillotineWebAPIService.SetLastReadActivityFeedEventID(new SessVarsInputModel(App.sessionID)
                {
                    ActivityFeedEventID = UserActivityFeedVMObject.UserActivities[0].ActivityFeedEventID
                });

                // Update it even locally
                App.lastReadActivityFeedEventID = UserActivityFeedVMObject.UserActivities[0].ActivityFeedEventID;
            }


            await NavigationUtility.GoToAsync("..");
        }

        async Task ActivityTapped(UserActivityItem uai)
        {
        }

        async Task ShowUnreadOnlyView()
        {
            ShowUnreadOnly = !ShowUnreadOnly;

            ShowFilteredActivities();
        }

        void ShowFilteredActivities()
        {
            Activities.Clear();

            var todaysDate = new UserActivityItem
            {
                ActivityDateTime = DateTime.Now,
                ActivityTitle = String.Empty,
            };

            if (ShowUnreadOnly)
            {
                Activities.AddRange(UserActivityFeedVMObject.UserActivities.FindAll(x => x.ActivityFeedEventID > App.lastReadActivityFeedEventID), NotifyCollectionChangedAction.Add);
            }
            else
            {
                Activities.AddRange(UserActivityFeedVMObject.UserActivities, NotifyCollectionChangedAction.Add);
            }
        }

        async Task Refresh()
        {
            IsBusy = true;

            Activities.Clear();

            UserActivityFeedVMObject = await GuillotineWebAPIService.GetUserActivityFeedVM(new ChatInputModel(App.sessionID));

            ShowFilteredActivities();

            IsBusy = false;
        }
    }
}
