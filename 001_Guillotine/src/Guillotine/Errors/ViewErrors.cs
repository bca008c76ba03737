/*
 * A content page whose navigation title area shows the shared header view.
 */
using Guillotine.ViewModels;
using Xamarin.Forms;

namespace Guillotine.Errors
{
    public class ViewErrors : ContentPage
    {
        public ViewErrors()
        {
            NavigationPage.SetTitleView(this, new Controls.HeaderView());
        }
    }
}
