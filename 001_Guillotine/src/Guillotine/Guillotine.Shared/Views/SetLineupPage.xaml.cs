using MvvmHelpers.Commands;
using Plugin.FirebasePushNotification;
using Syncfusion.DataSource;
using Syncfusion.XForms.ListView;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Guillotine.Views
{
    [global::Xamarin.Forms.Xaml.XamlFilePath("Views\\SetLineupPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SetLineupPage : global::Xamarin.Forms.ContentPage
    {
    }
}
