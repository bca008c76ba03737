/*
 * Turns a bound value's text into an ImageSource for image bindings; it converts one way only, and
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Guillotine.Converters
{
    // An image address (web URL or bundled file name) to an ImageSource (App.xaml key "UrlToImageSource").
    public class UrlToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var address = value?.ToString();
            // Null, empty or whitespace text gives a null source, so the image shows nothing.
            if (string.IsNullOrWhiteSpace(address))
            {
                return null;
            }
            return Uri.TryCreate(address, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                ? ImageSource.FromUri(uri)
                : ImageSource.FromFile(address);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
