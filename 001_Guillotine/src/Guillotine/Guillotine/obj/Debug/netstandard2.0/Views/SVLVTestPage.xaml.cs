using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine
{
	/// <summary>
	/// Class SVLVTestPage.
	/// Implements the <see cref="Xamarin.Forms.ContentPage" />
	/// </summary>
	/// <seealso cref="Xamarin.Forms.ContentPage" />
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SVLVTestPage : ContentPage
	{
		public SVLVTestPage()
		{
			// Creates the XAML-declared controls; named elements are null before this call.
			InitializeComponent();
		}
	}
}
