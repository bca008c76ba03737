using Guillotine.Shared.ItemTemplateSelectors;
using Guillotine.Shared.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    /// <summary>
    /// Obsolete GraveyardPage XAML implementation showing historical chop information by week.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GraveyardPage : ContentPage
    {
    }
}
