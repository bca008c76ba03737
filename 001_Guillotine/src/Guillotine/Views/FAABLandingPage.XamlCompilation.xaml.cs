using Guillotine.ViewModels;
using Guillotine.ViewModels.FAAB;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FAABLandingPage : ContentPage
    {
    }
}
