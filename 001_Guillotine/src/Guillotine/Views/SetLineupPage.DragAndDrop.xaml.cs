using System;
using System.Linq;
using System.Threading.Tasks;
using Guillotine.Shared.Models;
using Guillotine.Controls;
using Guillotine.Services.Public;
using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetLineupPage : ContentPage
    {
        DateTime swipeStarted = DateTime.UtcNow;
#if !__IOS__
        private Position currentPosition;
        private Grid movingRow = null;
#endif


        public SetLineupPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            var task = new Task(async () =>
            {
                var result = await Device.InvokeOnMainThreadAsync(() => DisplayAlert("Are you sure bro?", "So, you've made changes to the lineup and you are going to either leave the app, or you are going into starts and the changes are going to be lost?", "Yep", "Yeah, nah."));
                if (result)
                {
                    _ = Device.InvokeOnMainThreadAsync(() => Navigation.PopAsync());
                }
            });
            task.Start();

            return true;
        }
        protected override void OnAppearing()
        {
            // want to do the update of image height async so that the image height on the team card is correct for the app theme.
            BindingContext = new SetLineupViewModel();
            UpdateCardHeight();
            (BindingContext as SetLineupViewModel).UpdatePositions(Shared.Helpers.ApiHelpers.Positions.ToList());

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void UpdateCardHeight()
        {
            var doublediv = (((SetLineupViewModel)BindingContext).BestLineup.Value == true) ? 2.5 : 1.5;
            var imageHeight = CurrentWeekTeamCardPlayerImage.Height / doublediv;
#if __ANDROID__
            imageHeight += 15;
#endif
            Device.InvokeOnMainThreadAsync(() =>
            {
                FinalTeamCardPlayerImage.HeightRequest = imageHeight;
            });
        }

        private DataTemplate ChoppedTeamTemplate => new DataTemplate(CreateChoppedTeamView);

        private View CreateChoppedTeamView()
        {
            var topDivider = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1
            };
            topDivider.SetAppThemeColor(VisualElement.BackgroundColorProperty, ThemeColor("SystemGray4Light"), ThemeColor("SystemGray4Dark"));

            var teamNameLabel = new Label
            {
                FontSize = 15,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(teamNameLabel, 0);
            teamNameLabel.SetBinding(Label.TextProperty, nameof(LeagueTeam.TeamName));
            teamNameLabel.SetAppThemeColor(Label.TextColorProperty, ThemeColor("SystemBlueLight"), ThemeColor("SystemBlueDark"));

            var weekChoppedCaption = new Label
            {
                Text = "WEEK CHOPPED",
                FontSize = 11
            };
            weekChoppedCaption.SetAppThemeColor(Label.TextColorProperty, ThemeColor("SystemGrayLight"), ThemeColor("SystemGrayDark"));

            var choppedWeekLabel = new Label
            {
                FontSize = 15
            };
            choppedWeekLabel.SetBinding(Label.TextProperty, nameof(LeagueTeam.ChoppedWeek));
            choppedWeekLabel.SetAppThemeColor(Label.TextColorProperty, ThemeColor("TextColorLight"), ThemeColor("TextColorDark"));

            var choppedStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0,
                Margin = new Thickness(0, 0, 10, 0),
                Children = { weekChoppedCaption, choppedWeekLabel }
            };
            Grid.SetColumn(choppedStack, 1);

            var bottomDivider = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1
            };
            Grid.SetRow(bottomDivider, 1);
            Grid.SetColumnSpan(bottomDivider, 2);
            bottomDivider.SetAppThemeColor(VisualElement.BackgroundColorProperty, ThemeColor("SystemGray4Light"), ThemeColor("SystemGray4Dark"));

            var teamGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                Padding = new Thickness(0, 5, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(6) }
                },
                Children = { teamNameLabel, choppedStack, bottomDivider }
            };

            return new StackLayout
            {
                Children = { topDivider, teamGrid }
            };
        }

        private Color ThemeColor(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Color)value;
            return (Color)Application.Current.Resources[key];
        }

        #region positioning


        private void PositionsListView_DragStarting(object sender, DragStartingEventArgs e)
        {
            if (BindingContext is SetLineupViewModel viewModel)
            {
#if __ANDROID__
                e.Data.Properties["Data"] = viewModel.SelectedItem;
#elif __IOS__
            e.Data.Items.Add(new DragItem(viewModel.SelectedItem));
#endif
            }
        }

        private void PositionsListView_DragOver(object sender, DragEventArgs e)
        {
            Label indicatorLabel;
#if __ANDROID__
            if (e.FormsView == PositionsListView)
#elif __IOS__
            if (e.GroupView == PositionsListView)
#else
            if (sender == PositionsListView)
#endif
                indicatorLabel = PositionsDraggingIndicatorLabel;
            else
                indicatorLabel = TeamsDraggingIndicatorLabel;


            if (e.PointY > 0)
            {
#if __ANDROID__
                e.Data.Properties["OverAnotherItem"] = true;
                indicatorLabel.Text = $"Moving to position {e.DataItem}";
#elif __IOS__
                indicatorLabel.Text = "Swap";
#endif
                indicatorLabel.Opacity = 0.3;
            }
        }

        private void ListView_DropCompleted(object sender, DropEventArgs e)
        {
            // This is the variable if we are in position A or position B.
            var positionView = (sender == PositionsListView) ? PositionsListView : TeamsListView;

            // This is all used to say if we dragged the visual over another one, swap the positions.


            if ((positionView == PositionsListView && e.Data == null) || (positionView == TeamsListView && e.NativeData == null))
                return;
            (BindingContext as SetLineupViewModel).OnDropCompleted(positionView == PositionsListView, e);
        }

        public void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
#if !__IOS__
            // Cancel the drag unless there is at least 1 touchpoint.
            if (e.StatusType == GestureStatus.Canceled)
            {
                return;
            }

            if(e.StatusType == GestureStatus.Started &&  swipeStarted > DateTime.UtcNow) { StopDrag(); return; }

            if (movingRow == null) { return; }

            var x = (totalX + grid.Width + scrollview.Margin.Left) / 4;
            var y = (totalY + grid.Height - scrollview.Margin.Top) / 200;

            if (e.StatusType == GestureStatus.Running && ((currentPosition.Column != x || currentPosition.Row != y)))
            {
                currentPosition = new Position((int)x, (int)y);
                PositionsListView.ReorderItems(movingRow,grid.Children[(int)x + ((int)y*4)]);
                grid.ComputeVisibleRect();
                StopDrag();

                return;
            }

            // Position(totalX, totalY) is the running total for how much the item has been dragged.

            totalX = e.TotalX;
            totalY = e.TotalY;

            // Set the translation to match the pan gesture, so that the BoxView
            // is dragged around the screen.
            movingRow.TranslationX = totalX;
            movingRow.TranslationY = totalY;
#endif
        }

#if !__IOS__
        Grid pressedGrid;
        bool droppedOver = false;
        double totalX = 0;
        double totalY = 0;

        private async Task StopDrag()
        {

            droppedOver = true;
            // We are only going to run the stop once.
            // This needs more scrutiny in iOS as we are getting a boatload of issues.
            if (!droppedOver || movingRow == null) { return; }

            totalX = 0;
            totalY = 0;

            // If the gesture is canceled or finished without an long press..
            // This is the movement of the drag - bascally runs if drop over a spot that's not in the list.
            if (movingRow != null)
            {
                // We are null'ing these out because otherwise it's too slow to receive new events such as:
                // region translate an element      
                var row = movingRow;
                movingRow = null;
                pressedGrid = null;

                // Translate the rows back to 0.
                await Task.WhenAny(row.TranslateTo(0, 0), row.ScaleTo(1.0));

                droppedOver = false;
            }

        }

        private async void OnPanGestureItemTouched(object sender, PanItemTouchedEventArgs e)
        {
            if (!InternetHelpers.HasClientInternet(false, false)) { return; }

            swipeStarted = DateTime.UtcNow.AddSeconds(1);
            droppedOver = false;

            // We use a Pressedgrid to know what is the current position of the element covered.
            pressedGrid = (Grid)e.FormsView;
        }

        private async void OnPanGestureItemDragStarting(object sender, PanItemDragStartingEventArgs e)
        {
            if (!InternetHelpers.HasClientInternet(false, false)) { return; }

            

            // We set the parent grid of the finger to the moving row for compressing
            // as it's the one that will be dragged.
            movingRow = (Grid)pressedGrid.Parent;


            // We need current Position for comparing this grid to others later
            var column = (int)movingRow.GetValue(Grid.ColumnProperty);
            var rspan = (int)movingRow.GetValue(Grid.RowProperty);
            currentPosition = new Position(column, rspan);
            scrollview.CancelAsync();
            await Task.WhenAny(movingRow.ScaleTo(1.1, 100));
        }
#endif
#endregion
    }
}
