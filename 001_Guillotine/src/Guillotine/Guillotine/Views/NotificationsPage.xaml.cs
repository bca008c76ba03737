/*
 * Builds the notifications page in code: Appearing and Disappearing run view-model commands, a
 * header holds a back button, and a date-grouped list bound to "Activities" fills the rest.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;
using Guillotine.Models;
using Syncfusion.ListView.XForms;
using Syncfusion.DataSource;
using Guillotine.Shared.Models;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.Behaviors;

namespace Guillotine.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class NotificationsPage : ContentPage
  {
    public static NotificationsPage GuillotineNotificationsPage { get; set; }
    /// <summary>
    /// Reassigned on every InitializeComponent run, so it holds only the list of the page built
    /// most recently.
    /// </summary>
    public static SfListView listLeagues { get; set; }

    /// <summary>
    /// The grid's middle 68-wide column holds only the rounded bottom frame; the header and list
    /// span all three columns.
    /// </summary>
    private void InitializeComponent()
    {
      GuillotineNotificationsPage = this;

      Shell.SetPresentationMode(this, PresentationMode.NotAnimated);
      Shell.SetNavBarIsVisible(this, false);
      Shell.SetTabBarIsVisible(this, true);
      Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
      BindingContext = new NotificationPageViewModel();

      var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
      appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
      Behaviors.Add(appearingBehavior);

      var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
      disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
      Behaviors.Add(disappearingBehavior);

      Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 50, 0, 0) : new Thickness(0, 0, 0, 0);

      var mainGrid = new Grid
      {
        RowSpacing = 0,
        ColumnSpacing = 0,
        Padding = new Thickness(0, 0, 0, 0),
        HorizontalOptions = LayoutOptions.FillAndExpand,
        VerticalOptions = LayoutOptions.FillAndExpand
      };
      mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
      mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
      mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12) });
      mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
      mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(68) });
      mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

      // Header
      var headerGrid = new Grid { Padding = new Thickness(10, 0, 10, 0) };
      Grid.SetRow(headerGrid, 0);
      Grid.SetColumn(headerGrid, 0);
      Grid.SetColumnSpan(headerGrid, 3);
      headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
      headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
      headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
      headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

      var backButton = new ImageButton
      {
        BackgroundColor = Color.Transparent,
        Margin = new Thickness(0, 12, 0, 10),
        HorizontalOptions = LayoutOptions.Start,
        VerticalOptions = LayoutOptions.FillAndExpand
      };
      backButton.Clicked += GoBackEvent;
      Grid.SetColumn(backButton, 0);
      Grid.SetRow(backButton, 0);
      backButton.SetOnAppTheme<ImageSource>(ImageButton.SourceProperty, "fl_icon_ArrowLeft_Light.png", "fl_icon_ArrowLeft_Dark.png");
      headerGrid.Children.Add(backButton);

      var titleLabel = new Label
      {
        Text = "NOTIFICATIONS",
        Style = (Style)Application.Current.Resources["HeaderTitle"],
        VerticalOptions = LayoutOptions.Center
      };
      Grid.SetRow(titleLabel, 0);
      Grid.SetColumn(titleLabel, 1);
      headerGrid.Children.Add(titleLabel);

      mainGrid.Children.Add(headerGrid);

      // List
      var listFrame = new Frame
      {
        Margin = new Thickness(0, -1, 0, 0),
        Padding = new Thickness(0, 0, 0, 10),
        HorizontalOptions = LayoutOptions.FillAndExpand,
        VerticalOptions = LayoutOptions.FillAndExpand
      };
      Grid.SetRow(listFrame, 1);
      Grid.SetColumnSpan(listFrame, 3);
      Grid.SetRowSpan(listFrame, 2);

      var backgroundBrush = new LinearGradientBrush
      {
        StartPoint = new Point(0, 0),
        EndPoint = new Point(0, 1)
      };
      var topStop = new GradientStop { Offset = 0.4f };
      topStop.SetOnAppTheme<Color>(GradientStop.ColorProperty,
        (Color)Application.Current.Resources["SystemGray6Light"],
        (Color)Application.Current.Resources["SystemGray6Dark"]);
      backgroundBrush.GradientStops.Add(topStop);
      var bottomStop = new GradientStop { Offset = 1f };
      bottomStop.SetOnAppTheme<Color>(GradientStop.ColorProperty,
        (Color)Application.Current.Resources["SystemGray5Light"],
        (Color)Application.Current.Resources["SystemGray5Dark"]);
      backgroundBrush.GradientStops.Add(bottomStop);
      listFrame.Background = backgroundBrush;

      listLeagues = new SfListView
      {
        StyleId = "listLeagues",
        Margin = new Thickness(0, -2, 0, 0),
        HorizontalOptions = LayoutOptions.FillAndExpand,
        AutoFitMode = AutoFitMode.Height,
        SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
        AllowGroupExpandCollapse = true,
        ListViewCachingStrategy = Syncfusion.ListView.XForms.ListViewCachingStrategy.CreateNewTemplate,
        BackgroundColor = Color.Transparent,
        VerticalOptions = LayoutOptions.FillAndExpand
      };
      listLeagues.SetBinding(SfListView.ItemsSourceProperty, "Activities");

      var dataSource = new DataSource();
      dataSource.GroupDescriptors.Add(new GroupDescriptor { PropertyName = "ActivityDateGroupString" });
      listLeagues.DataSource = dataSource;

      listLeagues.GroupHeaderTemplate = new DataTemplate(new GroupHeaderTemplateLoader { root = this }.LoadDataTemplate);
      listLeagues.ItemTemplate = new DataTemplate(new ItemTemplateLoader { root = this }.LoadDataTemplate);

      listFrame.Content = listLeagues;
      mainGrid.Children.Add(listFrame);

      // Bottom
      var bottomFrame = new Frame
      {
        HorizontalOptions = LayoutOptions.FillAndExpand,
        CornerRadius = 54,
        Margin = new Thickness(0, 0, 0, -50),
        VerticalOptions = LayoutOptions.FillAndExpand
      };
      Grid.SetRow(bottomFrame, 2);
      Grid.SetColumn(bottomFrame, 1);
      bottomFrame.SetOnAppTheme<Color>(VisualElement.BackgroundColorProperty,
        (Color)Application.Current.Resources["BackgroundColorLight"],
        (Color)Application.Current.Resources["BackgroundColorDark"]);
      mainGrid.Children.Add(bottomFrame);

      Content = mainGrid;
    }
  }
}
