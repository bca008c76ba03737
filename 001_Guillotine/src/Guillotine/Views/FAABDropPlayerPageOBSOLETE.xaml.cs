/*
 * Xamarin.Forms page whose code-behind only loads the layout compiled from its XAML.
 */
using Syncfusion.SfPicker.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using System.Net.Http;

namespace Guillotine.Views
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FAABDropPlayerPage : ContentPage
	{
		public FAABDropPlayerPage ()
        {
            // Builds the controls declared in XAML; without this call the page shows nothing.
            InitializeComponent();
        }        
	}
}
