using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

using Guillotine.Shared.Models;
using Guillotine.ViewModels;


namespace Guillotine.Views
{
    public partial class GraveyardPage : ContentPage
    {
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
