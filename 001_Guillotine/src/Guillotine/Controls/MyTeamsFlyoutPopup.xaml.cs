using Guillotine.ViewModels;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class MyTeamsFlyoutPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        private const string PopupReferenceName = "GuillotineMyTeamsFlyoutPopup";

        private Frame CreateHighlightedPlayerFrame(object popup, int column, string showPath, string headshotPath, Thickness margin)
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 12f,
                WidthRequest = 24,
                Margin = margin
            };
            Grid.SetColumn(frame, column);
            frame.SetBinding(VisualElement.IsVisibleProperty, showPath);
            frame.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("SystemGray4Light"), FindResource("SystemGray4Dark"));
            frame.SetOnAppTheme<object>(Frame.BorderColorProperty, FindResource("SystemGray6Light"), FindResource("SystemGray6Dark"));
            frame.GestureRecognizers.Add(CreateTeamTapGesture(popup));

            var headshotButton = new ImageButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit
            };
            headshotButton.SetBinding(VisualElement.IsVisibleProperty, showPath);
            headshotButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.TeamTappedCommand", source: popup));
            headshotButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            headshotButton.SetBinding(ImageButton.SourceProperty, headshotPath);

            frame.Content = headshotButton;
            return frame;
        }

        private static TapGestureRecognizer CreateTeamTapGesture(object popup)
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TeamTappedCommand", source: popup));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tapGesture;
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
