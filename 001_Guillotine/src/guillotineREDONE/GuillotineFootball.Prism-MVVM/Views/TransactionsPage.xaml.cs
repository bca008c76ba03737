/*
 * Code-behind for the transactions page, which only loads its XAML-compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionsPage : Xamarin.Forms.ContentPage
    {
		public TransactionsPage ()
		{
            InitializeComponent();
        }
	}
}
