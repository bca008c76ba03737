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
            this.InitializeComponent();
        }
    }
}
