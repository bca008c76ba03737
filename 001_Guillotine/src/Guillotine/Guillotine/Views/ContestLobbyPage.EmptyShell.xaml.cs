using Guillotine.Models;
using Guillotine.Models.Contests;
using Guillotine.Utils;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class ContestLobbyPage : ContentPage
    {
    }
}
