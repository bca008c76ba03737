/*
 * Shows a player card popup and reports the lblAction text through a task when the popup
 * disappears. OnAppearing creates a fresh completion source and OnDisappearing completes it, so
 * callers should read PopupClosedTask after the popup appears and then await it.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerCardPopup : PopupPage
    {
        TaskCompletionSource<string> _taskCompletionSource;

        // we return the text of the lblAction so that homepage can just check the text and delete appropriately
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;

        public PlayerCardPopup()
        {
            InitializeComponent();
            // Background taps and the back button both leave the popup open.
            CloseWhenBackgroundIsClicked = false;

            PlayerCardLayout.Content = BuildPlayerCardLayout();
            PlayerNewsList.ItemTemplate = new DataTemplate(CreatePlayerNewsCell);
            BindableLayout.SetItemTemplate(ArticlesLayout, CreateArticleTemplate());
            BindableLayout.SetItemTemplate(VideosLayout, new DataTemplate(CreateArticleCard));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A new source for each appearance lets every showing yield its own result.
            _taskCompletionSource = new TaskCompletionSource<string>();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            var text = lblAction.Text;
            _taskCompletionSource.SetResult(text);
        }

        /// <summary>
        /// Returning true consumes the back press so it does not close the popup.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;
    }
}
