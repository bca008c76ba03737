using System.Linq;
using Guillotine.ViewModels;
using Guillotine.Views;
using Xamarin.Forms;
using Xunit;

namespace Guillotine.Tests
{
    public class StartTests
    {
        // The app starts from new App() on the phone: the splash carousel shows its intro slides.
        [Fact]
        public void AppStartsOnTheSplashCarousel()
        {
            // Offline, the carousel still shows without waiting for the server.
            using (var app = new AppHarness(online: false))
            {
                Assert.Contains("SplashPage", app.Screen);
                Assert.Contains("Up to 18 people join a Guillotine league.", app.Do("swipe MainCarouselView left"));
            }
        }

        // Once the server answers, the splash offers SKIP, and its last slide offers BEGIN.
        [Fact]
        public void SplashOffersSkipThenBeginOnTheLastSlide()
        {
            using (var app = new AppHarness())
            {
                // Pages must be touched on the phone's UI thread, hence Phone.Run.
                var splash = app.Phone.Run(() => Shell.Current.CurrentItem.CurrentItem.CurrentItem.LogicalChildren.OfType<SplashPage>().Single());
                var viewModel = (SplashViewModel)splash.BindingContext;
                Assert.True(viewModel.ShowSkipButton);
                Assert.False(viewModel.ShowBeginButton);

                // Position 3 is the last slide; moving there swaps SKIP for BEGIN.
                app.Phone.Run(() => splash.FindByName<CarouselView>("MainCarouselView").Position = 3);

                Assert.True(viewModel.ShowBeginButton);
                Assert.False(viewModel.ShowSkipButton);
            }
        }
    }
}
