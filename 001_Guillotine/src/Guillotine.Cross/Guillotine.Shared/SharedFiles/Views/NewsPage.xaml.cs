/*
 * Sets up the news page by binding it to the app's news view model and giving its three list views
 * their item templates, plus a header template for the rankings list.
 */
using Guillotine.Services;
using Guillotine.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsPage : ContentPage
    {
        public NewsPage()
        {
            // This runs first so the named list views exist before their templates are assigned.
            InitializeComponent();
            BindingContext = App.NewsViewModel;

            // One NewsItemTemplate instance is created here, and its LoadDataTemplate method is
            // called each time the list needs a new item view.
            PlayerNewsList.ItemTemplate = new DataTemplate(new NewsItemTemplate().LoadDataTemplate);
            VideosList.ItemTemplate = LoadDataTemplate();
            sflvRankings.ItemTemplate = _playerNewsListDataTemplate;
            sflvRankings.HeaderTemplate = new DataTemplate(CreateSortHeaderCell);
        }
    }
}
