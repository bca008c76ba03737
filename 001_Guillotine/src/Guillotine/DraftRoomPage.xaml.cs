using Guillotine.Services;
using Syncfusion.SfPicker.XForms;
using Xamarin.CommunityToolkit.UI.Views;
using Guillotine.ViewModelModels;
using Guillotine.ViewModels;
using Xamarin.Forms;
using System.Timers;
using Guillotine.Models.DTOs;
using Guillotine.Shared.Models.API.Responses;
using Guillotine.Views.SubViews;
using Xamarin.Forms.Internals;

namespace Guillotine.Views
{
    public partial class DraftRoomPage : ContentPage
    {
    }
}
