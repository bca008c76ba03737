using Xamarin.Forms;

namespace Guillotine.Views
{
    // The named elements of the view that InitializeComponent (Mobile/Views/DraftBoardPage.xaml.cs) builds in code
    // and assigns; the page has no .xaml to declare them.
    public partial class DraftBoardPage : ContentPage
    {
        private DraftBoardPage GuillotineDraftBoardPage;
        private ActivityIndicator ActivityIndicator;
        private Grid DraftBoardGrid;
        private CollectionView DraftBoardCollectionView;
        private GridItemsLayout gridItemsLayout;
    }
}
