/*
 * Loads the popup's XAML at runtime, then binds three named elements from it to fields of this
 * partial class.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Guillotine.ViewModels;
using Syncfusion.DataSource;

namespace Guillotine.Views
{
    public partial class FAABAddPlayerPopup : PopupPage
    {
        private void __InitComponentRuntime()
        {
            // This must run first, because the FindByName lookups below search the name scope this
            // load creates.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(FAABAddPlayerPopup));
            GuillotineFAABAddPlayerPopupPage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Rg.Plugins.Popup.Pages.PopupPage>(this, "GuillotineFAABAddPlayerPopupPage");
            // Each string must match an x:Name in the XAML exactly, or the field stays null.
            srcBar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Guillotine.Controls.SearchBarForDraftRoom>(this, "srcBar");
            lblBidGroupSerialized = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblBidGroupSerialized");
        }
    }
}
