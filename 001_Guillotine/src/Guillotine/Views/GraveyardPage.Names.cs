using Xamarin.Forms;

namespace Guillotine.Views
{
    // What InitializeComponent (Guillotine/Views/GraveyardPageObsolete.InitializeComponent.xaml.cs) builds in code:
    // the page's named element, and the loader of the weekly-chop rows it hands to the chops list.
    public partial class GraveyardPage : ContentPage
    {
        private GraveyardPage GuillotineGraveyardPage;

        // One week's chopped team: the page's weekly-chop template (Guillotine/Views/GraveyardPageObsolete.WeeklyChopTemplate.xaml.cs).
        private sealed class WeeklyChopTemplateLoader
        {
            internal GraveyardPage root;
            internal object[] parentValues;

            /// <summary>
            /// Builds a new template on each call and creates its content, so every row gets its
            /// own view tree. Root must be set before the first row loads.
            /// </summary>
            internal object LoadDataTemplate()
            {
                return root.CreateWeeklyChopTemplate().CreateContent();
            }
        }
    }
}
