using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Guillotine.Views {
	public partial class ContestLobbyPage : ContentPage {
	}
}
