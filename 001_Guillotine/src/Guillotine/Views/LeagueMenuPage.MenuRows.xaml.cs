/*
 * Builds horizontal menu rows in which an image, a caption label and an empty label each fire the
 * same bound command when tapped.
 */
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;

namespace Guillotine.Views
{
    public partial class LeagueMenuPage : ContentPage
    {
        private static View MenuRow(string commandPath, string text)
        {
            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    WithTap(new Image(), commandPath),
                    WithTap(new Label { Text = text }, commandPath),
                    WithTap(new Label(), commandPath)
                }
            };
        }

        private static View WithTap(View view, string commandPath)
        {
            var tap = new TapGestureRecognizer();
            // The path is resolved against the binding context the recognizer picks up once the
            // row is on the page.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            view.GestureRecognizers.Add(tap);
            // Returns the same view so the call can nest inside the row's children initializer.
            return view;
        }
    }
}
