/*
 * Loads this page's XAML layout at runtime, then binds a field to the page element named in the
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;

namespace Guillotine.Views
{
    public partial class FCFSAddPlayerTopThreePage : ContentPage
    {
		private global::Xamarin.Forms.ContentPage GuillotineFCFSAddPlayerTopThreePage;

		private void __InitComponentRuntime ()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::Guillotine.Views.FCFSAddPlayerTopThreePage));
			// Must follow the XAML load, which fills the name scope this lookup searches.
			GuillotineFCFSAddPlayerTopThreePage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage> (this, "GuillotineFCFSAddPlayerTopThreePage");
		}
		
    }
}
