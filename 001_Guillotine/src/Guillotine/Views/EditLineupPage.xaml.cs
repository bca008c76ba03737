using Guillotine.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Guillotine.Views
{
    public partial class EditLineupPage : ContentPage
    {
        /// <summary>
        /// Header and data rows all take their column widths from this array, so their cells line
        /// up vertically across the table.
        /// </summary>
        private static readonly double[] TableColumnWidths = { 30, 76, 44, 100, 80, 40, 40, 40, 40, 40, 40, 40 };

        /// <summary>
        /// Builds the page in code and makes a new view model its BindingContext, so every string
        /// path bound below resolves against that view model.
        /// </summary>
        private void InitializeComponent()
        {
            var viewModel = new EditLineupViewModel();
            var connectionFrame = new Frame();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("GuillotineEditLineupPage", this);
            if (StyleId == null)
                StyleId = "GuillotineEditLineupPage";
            nameScope.RegisterName("feConnection", connectionFrame);
            if (connectionFrame.StyleId == null)
                connectionFrame.StyleId = "feConnection";
            GuillotineEditLineupPage = this;
            feConnection = connectionFrame;

            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
            Padding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0, 40, 0, 90)
                : new Thickness(0, 0, 0, 0);
            BindingContext = viewModel;

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
            Behaviors.Add(disappearingBehavior);

            var rootLayout = new RelativeLayout();

            var backgroundImage = new Image { Aspect = Aspect.AspectFill };
            backgroundImage.SetBinding(Image.SourceProperty, "BackgroundImageSourceFile");
            rootLayout.Children.Add(backgroundImage,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(5, 0, 5, 0)
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(46) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerGrid = new Grid();
            var titleGrid = new Grid();
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var closeButton = new ImageButton
            {
                Source = "arrow_left_white.png",
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0, 10, 0, 10),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            closeButton.SetBinding(ImageButton.CommandProperty, "CloseCommand");
            titleGrid.Children.Add(closeButton, 0, 0);

            var titleLabel = new Label
            {
                Text = "Set Lineup",
                Style = AppResource<Style>("HeaderTitle")
            };
            titleGrid.Children.Add(titleLabel, 1, 0);

            headerGrid.Children.Add(titleGrid);
            mainGrid.Children.Add(headerGrid, 0, 0);

            var outerScroll = new ScrollView { Padding = new Thickness(5, 0, 5, 0) };
            var card = new Frame
            {
                CornerRadius = 10,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, -5),
                Padding = new Thickness(5, 3, 5, 15),
                HeightRequest = 800
            };
            var innerScroll = new ScrollView { Orientation = ScrollOrientation.Both };
            var contentStack = new StackLayout { Spacing = 0 };

            contentStack.Children.Add(CreateTableHeader("STARTERS"));

            var startingLineupStack = new StackLayout
            {
                BackgroundColor = AppResource<Color>("Gray7"),
                Spacing = 1
            };
            startingLineupStack.SetBinding(BindableLayout.ItemsSourceProperty, "StartingLineup");
            var startingLineupTemplate = new DataTemplate();
            var startingLineupLoader = new StarterRowLoader { root = this };
            startingLineupLoader.parentValues = new object[]
            {
                startingLineupTemplate, startingLineupStack, contentStack, innerScroll, card, outerScroll, mainGrid, rootLayout, this
            };
            ((IDataTemplate)startingLineupTemplate).LoadTemplate = startingLineupLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(startingLineupStack, startingLineupTemplate);
            contentStack.Children.Add(startingLineupStack);

            contentStack.Children.Add(new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(0, 3, 0, 3),
                BackgroundColor = AppResource<Color>("Gray5")
            });

            contentStack.Children.Add(CreateTableHeader("BENCH"));

            var openBenchRow = CreateTableGrid(44, new Thickness(5, 3, 5, 3));
            openBenchRow.SetBinding(VisualElement.IsVisibleProperty, "ShowOpenBenchRow");
            openBenchRow.Children.Add(new Label
            {
                Text = "BN",
                Style = AppResource<Style>("TableData"),
                FontAttributes = FontAttributes.Bold
            }, 0, 0);

            var moveHereButton = new Button
            {
                Text = "HERE",
                Style = AppResource<Style>("SetLineupMoveButtonActive"),
                CommandParameter = "BENCH:Open"
            };
            moveHereButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.MoveHereCommand", source: this));
            openBenchRow.Children.Add(moveHereButton, 1, 0);

            openBenchRow.Children.Add(new Label
            {
                Text = "Open",
                Style = AppResource<Style>("RosterEmpty")
            }, 3, 0);
            contentStack.Children.Add(openBenchRow);

            var benchStack = new StackLayout
            {
                BackgroundColor = AppResource<Color>("Gray7"),
                Spacing = 1
            };
            benchStack.SetBinding(BindableLayout.ItemsSourceProperty, "Bench");
            var benchTemplate = new DataTemplate();
            var benchLoader = new BenchRowLoader { root = this };
            benchLoader.parentValues = new object[]
            {
                benchTemplate, benchStack, contentStack, innerScroll, card, outerScroll, mainGrid, rootLayout, this
            };
            ((IDataTemplate)benchTemplate).LoadTemplate = benchLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(benchStack, benchTemplate);
            contentStack.Children.Add(benchStack);

            innerScroll.Content = contentStack;
            card.Content = innerScroll;
            outerScroll.Content = card;
            mainGrid.Children.Add(outerScroll, 0, 1);
            rootLayout.Children.Add(mainGrid);

            connectionFrame.BackgroundColor = Color.Black;
            connectionFrame.SetBinding(VisualElement.IsVisibleProperty, "NetworkConnectionNotFound");
            connectionFrame.CornerRadius = 8;
            connectionFrame.HeightRequest = 66;
            connectionFrame.Margin = new Thickness(5, 50, 5, 0);
            connectionFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
            connectionFrame.Content = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Text = "Your internet connection is unstable. App functionality will return when a connection is reestablished.",
                TextColor = Color.White,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            };
            rootLayout.Children.Add(connectionFrame);

            Content = rootLayout;
        }

        private static Grid CreateTableGrid(double rowHeight, Thickness padding)
        {
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Padding = padding
            };
            // There is a single fixed-height row: 44 for the open bench row and 20 for headers.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowHeight) });
            foreach (double width in TableColumnWidths)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width) });
            return grid;
        }

        private static Grid CreateTableHeader(string title)
        {
            var grid = CreateTableGrid(20, new Thickness(5, 5, 5, 0));

            var titleLabel = new Label
            {
                Text = title,
                Style = AppResource<Style>("TableHeader"),
                HorizontalOptions = LayoutOptions.Start
            };
            // The title spans columns 0 to 3 (30+76+44+100 = 250 wide), so "STARTERS" or "BENCH"
            // sits over the first four cells.
            Grid.SetColumnSpan(titleLabel, 4);
            grid.Children.Add(titleLabel, 0, 0);

            grid.Children.Add(new Label
            {
                Text = "OPP",
                Style = AppResource<Style>("TableHeader"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            }, 4, 0);

            // Each entry gets its own column, counting up from column 5, right after OPP.
            string[] columns = { "BYE", "PROJ", "PRK", "OPRK", "SRT%", "OWN%", "AVG", "LAST" };
            for (int i = 0; i < columns.Length; i++)
            {
                grid.Children.Add(new Label
                {
                    Text = columns[i],
                    Style = AppResource<Style>("TableHeader")
                }, 5 + i, 0);
            }

            return grid;
        }

        private static T AppResource<T>(string key)
        {
            // If the key is missing or the value has another type, this throws instead of
            // returning a default.
            return (T)Application.Current.Resources[key];
        }
    }
}
