using Guillotine.Helpers;
using Syncfusion.SfPicker.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SelectionChangedEventArgs = Syncfusion.SfPicker.XForms.SelectionChangedEventArgs;

using System.Net.Http;

namespace Guillotine.Views
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FAABDropPlayerPage : ContentPage
	{
		public FAABDropPlayerPage ()
        {
            InitializeComponent();
        }        
	}
}
