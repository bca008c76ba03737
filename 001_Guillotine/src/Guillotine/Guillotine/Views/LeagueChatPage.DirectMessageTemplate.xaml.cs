/*
 * Builds the League Chat page and, on demand, a code-built DataTemplate for each direct-message
 * conversation row. The ViewModel property exposes the page's BindingContext. LoadDataTemplate
 * reads the game's GameIsDark flag from it, so it only works once that context is set. Each row is
 * a two-row grid. The top row holds a new-message dot, the other team's name, a one-line preview
 * of the latest message and an arrow button. The bottom row holds a thin separator line.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Guillotine.ViewModels;
using Guillotine.Shared.Models;
using Guillotine.Services;
using Guillotine.Services.SQLite;
using Guillotine.Shared.DataManagers;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeagueChatPage : ContentPage
    {

        #region Init
        /// <summary>
        /// Casts BindingContext on every read. A BindingContext of another type throws
        /// InvalidCastException, and a null one returns null, so the ViewModel.Game access in
        /// LoadDataTemplate then throws.
        /// </summary>
        LeagueChatPageViewModel ViewModel
        {
            get { return (LeagueChatPageViewModel)BindingContext; }
        }


        public LeagueChatPage()
        {
            // Loads the XAML-defined content first; the title is then set in code, so it overrides
            // any title given in the XAML.
            InitializeComponent();

            this.Title = "League Chat";
        }
        #endregion


        #region Creation of Custom cell DataTemplate.
        /// <summary>
        /// Gets the item template for a direct message conversation.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            // GameIsDark is read once, when the template is created, not per row. A later change
            // to the flag has no effect until LoadDataTemplate is called again.
            if (ViewModel.Game.GameIsDark)
            {
                // The factory lambda runs each time the list needs a new cell. Every row therefore
                // gets its own controls, and the bindings resolve against that row's
                // GuillotineDirectMessage item.
                return new DataTemplate(() =>
                {
                    // Column 0 takes all remaining width and column 1 is a fixed 24 units for the
                    // arrow. For example, a 360-wide cell minus the 5-unit left padding leaves 331
                    // for column 0. Row 0 is the 64-unit content row and row 1 is the 7-unit
                    // separator row.
                    Grid grid = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnSpacing = 0,
                        Padding = new Thickness(5, 0, 0, 0),
                        Margin = new Thickness(0, 0, 0, 0),
                        ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(24, GridUnitType.Absolute) }
                                    },
                        RowDefinitions =
                                    {
                                        new RowDefinition { Height = new GridLength(64, GridUnitType.Absolute)},
                                        new RowDefinition { Height = new GridLength(7, GridUnitType.Absolute)},
                                    }
                    };



                    // The image is aligned to the end of column 0, so it sits just left of the
                    // arrow column. The -4 right margin pushes it 4 units toward column 1, and the
                    // 23-unit bottom margin lifts it above the vertical center.
                    Image NewMessageImage = new Image
                    {
                        Source = "notification.png",
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 0, -4, 23)
                    };
                    // nameof only checks the property name at compile time. The binding itself is
                    // still resolved by name at run time, and it hides the dot whenever
                    // ShowNewMessageIndicator is false.
                    NewMessageImage.SetBinding(Image.IsVisibleProperty, nameof(GuillotineDirectMessage.ShowNewMessageIndicator));


                    grid.Children.Add(NewMessageImage);
                    Grid.SetRow(NewMessageImage, 0);
                    Grid.SetRowSpan(NewMessageImage, 1);
                    Grid.SetColumn(NewMessageImage, 0);





                    // This stack has no Grid.SetRow or SetColumn calls, so it defaults to row 0,
                    // column 0. It is added after the dot, so it draws above it where they
                    // overlap.
                    StackLayout stackLayout = new StackLayout
                    {
                        Spacing = 3,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(10, 0, 10, 0),
                    };


                    Label label = new Label { TextColor = Color.Black };
                    label.SetBinding(Label.TextProperty, nameof(GuillotineDirectMessage.OtherTeamName));
                    label.FontSize = 15;

                    stackLayout.Children.Add(label);

                    // The same variable is reused for a second, separate label. The first label
                    // stays in the stack.
                    label = new Label { TextColor = Color.Black };
                    label.SetBinding(Label.TextProperty, nameof(GuillotineDirectMessage.MostRecentMessageBody));
                    label.FontSize = 15;
                    // Tail truncation keeps a long latest message on one line, ending in an
                    // ellipsis instead of pushing the row past its fixed 64-unit height.
                    label.LineBreakMode = LineBreakMode.TailTruncation;

                    stackLayout.Children.Add(label);

                    grid.Children.Add(stackLayout);



                    ImageButton imageButton = new ImageButton();
                    // The light or dark arrow image follows the device's app theme, chosen
                    // independently of GameIsDark.
                    imageButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_ArrowRightLobby_Light.png", "fl_icon_ArrowRightLobby_Dark.png");
                    imageButton.BackgroundColor = Color.Transparent;
                    // The 20-unit top and bottom margins in the 64-unit row leave a 24-unit-tall
                    // button (64 - 40 = 24), which matches the 24-unit column width.
                    imageButton.Margin = new Thickness(0, 20, 0, 20);
                    imageButton.VerticalOptions = LayoutOptions.Center;
                    imageButton.HorizontalOptions = LayoutOptions.End;


                    grid.Children.Add(imageButton);
                    Grid.SetRow(imageButton, 0);
                    Grid.SetRowSpan(imageButton, 1);
                    Grid.SetColumn(imageButton, 1);



                    BoxView boxView = new BoxView();
                    // Both colors are looked up in this page's own Resources each time a cell is
                    // built. A missing key throws KeyNotFoundException, and a non-Color value
                    // throws InvalidCastException.
                    boxView.SetAppThemeColor(BoxView.BackgroundColorProperty, (Color)Resources["SystemGray4Light"], (Color)Resources["SystemGray4Dark"]);
                    // In the 7-unit separator row, the 3-unit top and bottom margins leave a
                    // 1-unit line.
                    boxView.Margin = new Thickness(0, 3, 0, 3);

                    grid.Children.Add(boxView);
                    Grid.SetRow(boxView, 1);
                    Grid.SetColumn(boxView, 0);
                    // Spanning both columns makes the separator run under the text and the arrow
                    // alike.
                    Grid.SetColumnSpan(boxView, 2);


                    return grid;
                });
            }
            else
            {
                // The layout built here matches the dark branch control for control. Any visual
                // difference between rows comes only from the app-theme-based image and colors,
                // not from GameIsDark.
                return new DataTemplate(() =>
                {
                    Grid grid = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnSpacing = 0,
                        Padding = new Thickness(5, 0, 0, 0),
                        Margin = new Thickness(0, 0, 0, 0),
                        ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(24, GridUnitType.Absolute) }
                                    },
                        RowDefinitions =
                                    {
                                        new RowDefinition { Height = new GridLength(64, GridUnitType.Absolute)},
                                        new RowDefinition { Height = new GridLength(7, GridUnitType.Absolute)},
                                    }
                    };



                    Image NewMessageImage = new Image
                    {
                        Source = "notification.png",
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 0, -4, 23)
                    };
                    NewMessageImage.SetBinding(Image.IsVisibleProperty, nameof(GuillotineDirectMessage.ShowNewMessageIndicator));


                    grid.Children.Add(NewMessageImage);
                    Grid.SetRow(NewMessageImage, 0);
                    Grid.SetRowSpan(NewMessageImage, 1);
                    Grid.SetColumn(NewMessageImage, 0);





                    StackLayout stackLayout = new StackLayout
                    {
                        Spacing = 3,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(10, 0, 10 ,0),
                    };


                    Label label = new Label { TextColor = Color.Black };
                    label.SetBinding(Label.TextProperty, nameof(GuillotineDirectMessage.OtherTeamName));
                    label.FontSize = 15;

                    stackLayout.Children.Add(label);

                    label = new Label { TextColor = Color.Black };
                    label.SetBinding(Label.TextProperty, nameof(GuillotineDirectMessage.MostRecentMessageBody));
                    label.FontSize = 15;
                    label.LineBreakMode = LineBreakMode.TailTruncation;
                
                    stackLayout.Children.Add(label);

                    grid.Children.Add(stackLayout);



                    ImageButton imageButton = new ImageButton();
                    imageButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_ArrowRightLobby_Light.png", "fl_icon_ArrowRightLobby_Dark.png");
                    imageButton.BackgroundColor = Color.Transparent;
                    imageButton.Margin = new Thickness(0, 20, 0, 20);
                    imageButton.VerticalOptions = LayoutOptions.Center;
                    imageButton.HorizontalOptions = LayoutOptions.End;


                    grid.Children.Add(imageButton);
                    Grid.SetRow(imageButton, 0);
                    Grid.SetRowSpan(imageButton, 1);
                    Grid.SetColumn(imageButton, 1);



                    BoxView boxView = new BoxView();
                    // As in the dark branch, the resource lookups happen inside the factory, so a
                    // missing key surfaces only when the first row is created.
                    boxView.SetAppThemeColor(BoxView.BackgroundColorProperty, (Color)Resources["SystemGray4Light"], (Color)Resources["SystemGray4Dark"]);
                    boxView.Margin = new Thickness(0, 3, 0, 3);

                    grid.Children.Add(boxView);
                    Grid.SetRow(boxView, 1);
                    Grid.SetColumn(boxView, 0);
                    Grid.SetColumnSpan(boxView, 2);


                    return grid;
                });
            }
           
        }
        #endregion


    }
}
