using System.CodeDom.Compiler;
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
	[XamlFilePath("Views\\LeagueStandingsPageObsolete.xaml")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LeagueStandingsPage : ContentPage
	{
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private ContentPage PriroLintandingsPage;

		private void __InitComponentRuntime()
		{
			Extensions.LoadFromXaml(this, typeof(LeagueStandingsPage));
			PriroLintandingsPage = this.FindByName<ContentPage>("PriroLintandingsPage");
		}
	}
}
