/*
 * Builds a popup of draft-admin controls in code. The constructor runs InitializeComponent before
 * BuildLayout, which replaces the page Content and rebinds every control by property-path name to
 * whatever BindingContext the page receives. A full-page background grid sits beneath a centred
 * panel, so taps outside the panel run CloseCommand.
 */
using Rg.Plugins.Popup.Pages;
using Guillotine.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class CommishToolsPopup : PopupPage
    {
        public CommishToolsPopup ()
        {
            // Must run before BuildLayout, because BuildLayout reads the XAML-created listView's
            // ItemTemplate; with the field still null that read would throw.
            InitializeComponent ();
            BuildLayout ();

            // Applied after BuildLayout so it reaches the replacement list view, not the XAML
            // instance that BuildLayout discards.
            listView.ItemSize = 100;
        }

        private void BuildLayout ()
        {
            var backgroundTap = new TapGestureRecognizer ();
            // Lets a tap on the dimmed area close the popup through the same command as the Close
            // button.
            backgroundTap.SetBinding (TapGestureRecognizer.CommandProperty, "CloseCommand");

            var closeButton = new Button { Text = "Close" };
            closeButton.SetBinding (Button.CommandProperty, "CloseCommand");

            var pauseDraftButton = new Button ();
            pauseDraftButton.SetBinding (Button.CommandProperty, "PauseDraftCommand");
            // Both command and caption come from the view model, so one button can toggle between
            // pausing and resuming.
            pauseDraftButton.SetBinding (Button.TextProperty, "PauseDraftButtonText");

            var rewindButton = new Button { Text = "Rewind" };
            rewindButton.SetBinding (Button.CommandProperty, "RewindCommand");

            var randomizeTap = new TapGestureRecognizer ();
            randomizeTap.SetBinding (TapGestureRecognizer.CommandProperty, "RandomizeDraftOrderSettingChangedCommand");

            var randomizeInactiveLabel = new Label { Text = "Off" };
            // Exactly one of the Off/On labels is meant to show, driven by two separate view-model
            // flags rather than a converter.
            randomizeInactiveLabel.SetBinding (IsVisibleProperty, "RandomizeDraftOrderOptionInactive");

            var randomizeActiveLabel = new Label { Text = "On" };
            randomizeActiveLabel.SetBinding (IsVisibleProperty, "RandomizeDraftOrderOptionActive");

            var randomizeFrame = new Frame
            {
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new Label { Text = "Randomize draft order" },
                        randomizeInactiveLabel,
                        randomizeActiveLabel
                    }
                }
            };
            // The frame's look reflects the setting's state, and tapping anywhere on it runs the
            // change command.
            randomizeFrame.SetBinding (StyleProperty, "RandomizeDraftOrderOptionFrameStyle");
            randomizeFrame.GestureRecognizers.Add (randomizeTap);

            var saveOrderButton = new Button { Text = "Save Order" };
            saveOrderButton.SetBinding (IsEnabledProperty, "AllowSaveDraftOrder");
            saveOrderButton.SetBinding (Button.CommandProperty, "SaveOrderCommand");

            // The initializer reads listView.ItemTemplate before the field is reassigned, so the
            // new list keeps the template from the old XAML instance.
            listView = new SfListView { DragStartMode = DragStartMode.OnHold, ItemTemplate = listView.ItemTemplate };
            listView.SetBinding (SfListView.ItemsSourceProperty, "Teams");

            var itemReorderedBehavior = new EventToCommandBehavior { EventName = "ItemDragging" };
            // ItemDragging can fire repeatedly during one drag, so this command may run several
            // times for a single reorder.
            itemReorderedBehavior.SetBinding (EventToCommandBehavior.CommandProperty, "ItemReorderedCommand");
            listView.Behaviors.Add (itemReorderedBehavior);

            var draftDatePicker = new DatePicker ();
            draftDatePicker.SetBinding (DatePicker.DateProperty, "DraftDate");

            var draftHourPicker = new TimePicker ();
            draftHourPicker.SetBinding (TimePicker.TimeProperty, "DraftHour");

            var dragHintLabel = new Label { Text = "Hold and drag a team to reorder" };
            dragHintLabel.SetBinding (IsVisibleProperty, "RowsDraggable");

            var saveTimeButton = new Button { Text = "Save Time" };
            saveTimeButton.SetBinding (Button.CommandProperty, "SaveTimeCommand");

            lblResultCode = new Label ();
            lblResultCode.SetBinding (Label.TextProperty, "ResultCode");

            var background = new Grid ();
            // Added first to the root grid so the panel renders above it and only taps outside the
            // panel reach this recognizer.
            background.GestureRecognizers.Add (backgroundTap);

            var panel = new Frame
            {
                Margin = new Thickness (20),
                VerticalOptions = LayoutOptions.Center,
                Content = new StackLayout
                {
                    Children =
                    {
                        closeButton,
                        pauseDraftButton,
                        rewindButton,
                        randomizeFrame,
                        saveOrderButton,
                        listView,
                        draftDatePicker,
                        draftHourPicker,
                        dragHintLabel,
                        saveTimeButton,
                        lblResultCode
                    }
                }
            };

            // Replaces any Content set by InitializeComponent, so only the controls built here are
            // displayed.
            Content = new Grid
            {
                Children =
                {
                    background,
                    panel
                }
            };
        }
    }
}
