using Guillotine.DataAccess;
using Guillotine.Shared.DTO;
using Guillotine.Shared.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.ColorPicker;
using Syncfusion.XForms.ComboBox;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommishToolsPopup : PopupPage {
    }
}
