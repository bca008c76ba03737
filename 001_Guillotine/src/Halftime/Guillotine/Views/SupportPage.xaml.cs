/*
 * Code-behind for a Xamarin.Forms page whose XAML markup is compiled at build time.
 */
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;


using Xamarin.Forms;

namespace Guillotine.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportPage : ContentPage {
    	
    	public SupportPage ()
    	{
    		// Builds the controls declared in the paired XAML; without this call the page stays
    		// empty.
    		InitializeComponent();
    	} 
    	
			
    }
}
