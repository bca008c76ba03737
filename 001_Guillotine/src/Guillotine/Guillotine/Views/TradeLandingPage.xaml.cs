/*
 * Looks up a resource by key, checking the page's own resources before the application-wide
 * resources, so a page entry overrides an application entry.
 */
using FFImageLoading.Forms;
using Guillotine.Shared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views {
	[XamlFilePathAttribute("Views\\TradeLandingPage.xaml")]
	[XamlCompilationAttribute(XamlCompilationOptions.Compile)]
	public partial class TradeLandingPage : ContentPage {
		private object FindResource(string key) {
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			// Null means neither dictionary has the key.
			return null;
		}
	}
}
