/*
 * Partial page class whose runtime setup loads the page's XAML markup into itself and then looks
 * up a ContentPage element by name, keeping it in a private field.
 */
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlFilePath("Views\\LeagueStandingsZombiePage.xaml")]
    public partial class LeagueStandingsZombiePage : ContentPage
    {
                private void __InitComponentRuntime()
                {
                    // The XAML is loaded first so that the name lookup below can find the element
                    // the markup declares.
                    Xamarin.Forms.Xaml.Extensions.LoadFromXaml(
                        this,
                        typeof(global::Guillotine.Views
                        .LeagueStandingsZombiePage)
                    );
                    PriroLintandingsZombiePage =
                        this.FindByName
                            <ContentPage>
                        ("PriroLintandingsZombiePage");
                }
                /// <summary>
                /// Holds the element found by name in the setup method above.
                /// </summary>
                [global::System
                    .CodeDom.Compiler.GeneratedCode(
                        "Xamarin.Forms.Build.Tasks.XamlG",
                        "2.0.0.0"
                    )]
                private global::Xamarin.Forms
                    .ContentPage
                    PriroLintandingsZombiePage;
    }
}
