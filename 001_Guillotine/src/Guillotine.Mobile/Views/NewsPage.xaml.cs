using Guillotine.Shared.Models;
using Xamarin.Forms;

namespace Guillotine.Views
{
    public partial class NewsPage : ContentPage
    {
    }
}
