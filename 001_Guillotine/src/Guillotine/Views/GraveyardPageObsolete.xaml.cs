/*
 * Xamarin.Forms page code-behind whose constructor builds the layout declared in its paired XAML.
 */
using Guillotine.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfListView.XForms;
using System.Security.Cryptography;

namespace Guillotine.Views
{
    public partial class GraveyardPage : ContentPage
    {
        public GraveyardPage ()
        {
            // Named elements from the XAML stay unset until this call creates them.
            InitializeComponent();
        }
    }
}
