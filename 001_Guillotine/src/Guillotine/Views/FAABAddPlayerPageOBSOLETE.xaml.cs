/*
 * Builds the FAAB add-player page and gives its two row containers item templates in code, each
 * creating rows through a loader that holds this page and that container as parent values.
 */
namespace Guillotine.Views
{
    using Guillotine.Models;
    using Guillotine.ViewModels;

    using MvvmHelpers;

    using Plugin.FirebasePushNotification;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// The FAAB Add Player Page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAABAddPlayerPage : ContentPage
    {
        public FAABAddPlayerPage()
        {
            // Must run first, because it loads the XAML and assigns the named elements used below,
            // which are null before this call.
            this.InitializeComponent();
            // A DataTemplate built from a function calls LoadDataTemplate each time it creates a
            // row, so every contingency row gets its own view.
            BindableLayout.SetItemTemplate(ContingencyPlayersLayout, new DataTemplate(new ContingencyPlayerRowLoader { root = this, parentValues = new object[] { ContingencyPlayersLayout, this } }.LoadDataTemplate));
            PlayerPoolList.ItemTemplate = new DataTemplate(new PlayerPoolRowLoader { root = this, parentValues = new object[] { PlayerPoolList, this } }.LoadDataTemplate);
        }
    }
}
