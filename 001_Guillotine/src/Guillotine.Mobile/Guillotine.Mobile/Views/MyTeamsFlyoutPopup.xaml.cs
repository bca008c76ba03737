/*
 * Builds a data template that renders each bound item as a full-size image button, which shows the
 * item's image URL and runs a view-model command with that item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Guillotine.ViewModels;
using Syncfusion.SfPicker.XForms;
using Syncfusion.SfListView.XForms;
using Guillotine.Shared.Models;
using MvvmHelpers.Commands;

namespace Guillotine.Views
{
    [XamlFilePath("Views\\MyTeamsFlyoutPopup.xaml")]
    public partial class MyTeamsFlyoutPopup : PopupPage
    {
        private static DataTemplate CreateBannerAdTemplate()
        {
            return new DataTemplate(() =>
            {
                // Each time the template is instantiated, it makes its own view model to supply
                // the command instead of using the page's binding context.
                var viewModel = new MyTeamsFlyoutPopupViewModel();

                var button = new ImageButton
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                button.SetBinding(ImageButton.CommandProperty, new Binding("MoreInfoCommand", source: viewModel));
                // The "." path passes the item itself as the command parameter.
                button.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                button.SetBinding(ImageButton.SourceProperty, new Binding(nameof(MobileBannerAd.ImageUrl)));

                return button;
            });
        }
    }
}
