#pragma warning disable CS0105
using Guillotine.Controls;
using Guillotine.ViewModelModels;
using Guillotine.ViewModels;
using MvvmHelpers;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Guillotine.Shared.Models;
using Syncfusion.SfPicker.XForms;
using Rg.Plugins.Popup.Services;
using Guillotine.Shared;
using FFImageLoading.Forms;
#pragma warning restore CS0105

namespace Guillotine.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\MyTeamsPage.xaml")]
    public partial class MyTeamsPage : global::Xamarin.Forms.ContentPage {
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Guillotine.Views.MyTeamsPage));
            GuillotineMyTeamsPage = this.FindByName<global::Xamarin.Forms.ContentPage>("GuillotineMyTeamsPage");
            MainCarouselView = this.FindByName<global::Xamarin.Forms.CarouselView>("MainCarouselView");
            MainCarouselIndicator = this.FindByName<global::Xamarin.Forms.IndicatorView>("MainCarouselIndicator");
            feConnection = this.FindByName<global::Xamarin.Forms.Frame>("feConnection");
        }

        private global::Xamarin.Forms.DataTemplate CreateBannerItemTemplate() {
            return new global::Xamarin.Forms.DataTemplate(() => {
                var bannerLayout = new global::Xamarin.Forms.StackLayout {
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center
                };

                var bannerButton = new global::Xamarin.Forms.ImageButton {
                    BackgroundColor = global::Xamarin.Forms.Color.Transparent,
                    Aspect = global::Xamarin.Forms.Aspect.AspectFit,
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                    Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, 0)
                };
                bannerButton.SetBinding(global::Xamarin.Forms.ImageButton.SourceProperty, "ImageUrl");
                bannerButton.SetBinding(global::Xamarin.Forms.ImageButton.CommandProperty,
                    new global::Xamarin.Forms.Binding("BindingContext.CarouselBannerItemActionCommand", source: this));
                bannerButton.SetBinding(global::Xamarin.Forms.ImageButton.CommandParameterProperty, ".");

                bannerLayout.Children.Add(bannerButton);
                return bannerLayout;
            });
        }
    }
}
