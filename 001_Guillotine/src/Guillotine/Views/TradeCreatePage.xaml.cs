/*
 * Xamarin.Forms page whose layout is loaded from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TradeCreatePage : ContentPage {
		public TradeCreatePage() {
			// Builds the XAML elements; named controls are null before this.
			InitializeComponent();
		}
	}
}
