using Guillotine.ViewModels;
using Rg.Plugins.Popup.Pages;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class FAABResultsPopup : PopupPage
    {
        public FAABResultsPopup()
        {
#pragma warning disable CS0618 // Type or member is obsolete
            InitializeComponent();
#pragma warning restore CS0618 // Type or member is obsolete
        }

        private void InitializeComponent()
        {
            var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(FAABResultsPopupViewModel.PageAppearingCommand));
            Behaviors.Add(appearingBehavior);

            var closeIconButton = new Button
            {
                Text = "X",
                HorizontalOptions = LayoutOptions.End
            };
            closeIconButton.SetBinding(Button.CommandProperty, nameof(FAABResultsPopupViewModel.CloseCommand));

            var runDatePicker = new Picker { Title = "FAAB run" };
            runDatePicker.SetBinding(Picker.ItemsSourceProperty, nameof(FAABResultsPopupViewModel.FAABRunDates));
            runDatePicker.SetBinding(Picker.SelectedItemProperty, nameof(FAABResultsPopupViewModel.FAABRunDate), BindingMode.TwoWay);

            var winningBidsList = new SfListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(() =>
                {
                    var label = new Label();
                    label.SetBinding(Label.TextProperty, ".");
                    return label;
                })
            };
            winningBidsList.SetBinding(SfListView.ItemsSourceProperty, nameof(FAABResultsPopupViewModel.WinningBids));

            var closeButton = new Button { Text = "Close" };
            closeButton.SetBinding(Button.CommandProperty, nameof(FAABResultsPopupViewModel.CloseCommand));

            Content = new Frame
            {
                Margin = new Thickness(20),
                CornerRadius = 10,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                Content = new StackLayout
                {
                    Children =
                    {
                        closeIconButton,
                        runDatePicker,
                        winningBidsList,
                        closeButton
                    }
                }
            };
        }
    }
}
