using System;
using System.Globalization;
using Xamarin.Forms;

namespace Guillotine.Converters
{
    // True when the bound text has something to show (App.xaml key "NotNullStringConverter", used for IsVisible).
    public class NotNullStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
