using Guillotine.Data.Local;
using Guillotine.Data.Models;
using Guillotine.Models.Request;
using Guillotine.Services;
using Guillotine.Services.Utils;
using MvvmHelpers;
using Syncfusion.SfPicker.XForms;

using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace Guillotine.Views
{
    public partial class SetLineupPage : ContentPage
    {
    }
}
