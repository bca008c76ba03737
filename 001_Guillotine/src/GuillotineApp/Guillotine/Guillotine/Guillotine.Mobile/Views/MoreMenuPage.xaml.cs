/*
 * Builds a menu page whose bindings resolve against a new MoreMenuViewModel. A static helper makes
 * one horizontal menu row: a title label and a ">" arrow label, each with its own tap recognizer
 * bound to the same command path. Tapping either label runs that command.
 */
using Guillotine.ViewModels;
using Xamarin.Forms;


namespace Guillotine.Views
{
    public partial class MoreMenuPage : ContentPage
    {
        public MoreMenuPage()
        {
            InitializeComponent();
            BindingContext = new MoreMenuViewModel();
        }

        /// <summary>
        /// The command path is a binding, not a command object, so it resolves against whatever
        /// BindingContext the returned row inherits once placed in the page.
        /// </summary>
        private static View CreateMenuItem(string title, string commandPath)
        {
            var titleLabel = new Label
            {
                Text = title,
                VerticalTextAlignment = TextAlignment.Center
            };
            var titleTap = new TapGestureRecognizer();
            titleTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            titleLabel.GestureRecognizers.Add(titleTap);

            var arrowLabel = new Label
            {
                Text = ">",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            var arrowTap = new TapGestureRecognizer();
            arrowTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            arrowLabel.GestureRecognizers.Add(arrowTap);

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { titleLabel, arrowLabel }
            };
        }
    }
}
