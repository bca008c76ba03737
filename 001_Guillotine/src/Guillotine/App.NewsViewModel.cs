using Guillotine.ViewModels;

namespace Guillotine
{
    // The News+ tab's view model, which NewsPage binds as App.NewsViewModel
    // (one for the app, so the tab keeps its news between visits).
    public partial class App
    {
        public static NewsViewModel NewsViewModel { get; } = new NewsViewModel();
    }
}
