/*
 * Content is set from BuildRosterLayout before either ItemTemplate is assigned, so that call must
 * have filled sflvStartingSlots and sflvBench by then.
 */
using Guillotine.Controls;
using Rg.Plugins.Popup.Pages;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Guillotine.Views
{
    // The popup's view: its roster layout (Sports/Guillotine/Guillotine/Views/TeamRosterPopupFL.xaml.cs) with the starting
    // slots' template (Guillotine/Views/TeamRosterPopupFL.xaml.cs) and a bench row, the two lists it names, the page name the
    // slot template looks up, and the Appearing/Disappearing commands that load the team's lineup.
    public partial class TeamRosterPopupFL : PopupPage
    {
        private SfListView sflvStartingSlots;
        private SfListView sflvBench;

        private sealed partial class SlotTemplate
        {
            internal TeamRosterPopupFL root;
            /// <summary>
            /// InitializeComponent fills it with the slot template, the starting-slots list and the
            /// popup, in that order.
            /// </summary>
            internal object[] parentValues;
        }

        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("GuillotineTeamRosterPopupFLPage", this);

            var appearingBehavior = new EventToCommandBehavior { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior { EventName = "Disappearing" };
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
            Behaviors.Add(disappearingBehavior);

            Content = BuildRosterLayout();

            var slotTemplateLoader = new SlotTemplate();
            var slotTemplate = new DataTemplate(slotTemplateLoader.LoadDataTemplate);
            slotTemplateLoader.parentValues = new object[] { slotTemplate, sflvStartingSlots, this };
            slotTemplateLoader.root = this;
            sflvStartingSlots.ItemTemplate = slotTemplate;

            sflvBench.ItemTemplate = new DataTemplate(() =>
            {
                var benchLabel = new Label { Text = "BN", FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };

                var playerRow = new RosteredPlayerRow { Filled = true };
                playerRow.SetBinding(IsVisibleProperty, "ShowStandardSummaryStatsSection");
                playerRow.SetBinding(RosteredPlayerRow.PlayerProperty, ".");
                playerRow.SetBinding(RosteredPlayerRow.ShowPlayerCardCommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));

                var compactPlayerRow = new RosteredPlayerRowCompact { Filled = true };
                compactPlayerRow.SetBinding(IsVisibleProperty, "ShowCompactSummaryStatsSection");
                compactPlayerRow.SetBinding(RosteredPlayerRowCompact.PlayerProperty, ".");
                compactPlayerRow.SetBinding(RosteredPlayerRowCompact.ShowPlayerCardCommandProperty, new Binding("BindingContext.PlayerCardCommand", source: this));

                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.Children.Add(benchLabel, 0, 0);
                grid.Children.Add(playerRow, 1, 0);
                grid.Children.Add(compactPlayerRow, 1, 0);
                return new ViewCell { View = grid };
            });
        }
    }
}
