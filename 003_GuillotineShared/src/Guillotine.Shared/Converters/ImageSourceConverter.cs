/*
 * Turns a bound value into an image loaded from a URL, for Xamarin.Forms bindings. A null value
 * gives null, and converting back always throws.
 */
using System;
using System.Globalization;
using Guillotine.Shared.Models;
using Xamarin.Forms;

namespace Guillotine.Shared.Converters
{
    public class ImageSourceConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) 
        {
			if (value == null)
			{
				return null;
			}

            // Any non-null value is turned into text with ToString and parsed as a URI. Text that
            // is not a valid absolute URI makes the Uri constructor throw.
            return ImageSource.FromUri(new Uri(value.ToString()));
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
