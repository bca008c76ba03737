/*
 * Builds the lineup editor in code, binding a close button, lineup and bench lists and a
 * no-connection banner to view model properties.
 */
using Guillotine.Events;
using Guillotine.Extensions;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditLineupPage : ContentPage
    {
        private double _itemHeight = 100;

        public EditLineupPage()
        {            
            InitializeComponent();
            // Set after InitializeComponent; the bindings made there resolve once this view model
            // becomes the context.
            BindingContext = App.Instance.Resolve<EditLineupViewModel>();
        }

        /// <summary>
        /// The banner shares the grid cell and draws over the lists.
        /// </summary>
        private void InitializeComponent()
        {
            GuillotineEditLineupPage = this;
            SetBinding(BackgroundImageSourceProperty, new Binding(nameof(EditLineupViewModel.BackgroundImageSourceFile)));

            var closeButton = new Button { Text = "Close", HorizontalOptions = LayoutOptions.End };
            closeButton.SetBinding(Button.CommandProperty, new Binding(nameof(EditLineupViewModel.CloseCommand)));

            var startingLineupList = new SfListView();
            startingLineupList.SetBinding(SfListView.ItemsSourceProperty, new Binding(nameof(EditLineupViewModel.StartingLineup)));

            var openBenchRow = new Label { Text = "Bench" };
            openBenchRow.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(EditLineupViewModel.ShowOpenBenchRow)));

            var benchList = new SfListView();
            benchList.SetBinding(SfListView.ItemsSourceProperty, new Binding(nameof(EditLineupViewModel.Bench)));

            feConnection = new Frame
            {
                VerticalOptions = LayoutOptions.End,
                Content = new Label { Text = "No network connection" }
            };
            feConnection.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(EditLineupViewModel.NetworkConnectionNotFound)));

            var grid = new Grid();
            grid.Children.Add(new StackLayout
            {
                Children =
                {
                    closeButton,
                    startingLineupList,
                    openBenchRow,
                    benchList
                }
            });
            grid.Children.Add(feConnection);

            Content = grid;
        }
    }
}
