/*
 * Builds the draft room page from its XAML markup, which the XamlCompilation attribute compiles at
 * build time.
 */
using Guillotine.Shared.Data;
using Guillotine.Shared.Models;
using Guillotine.ViewModels;
using Guillotine.Views.UserControls;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Std = Guillotine.Shared.Constants.Standards;

namespace Guillotine.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DraftRoomPage : ContentPage
	{
		public DraftRoomPage ()
		{
			// Creates the controls declared in XAML; named elements stay null until this call
			// runs.
			InitializeComponent ();
		}
	}
}
