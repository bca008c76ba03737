using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Guillotine.Converters
{
    // A button's selected state to its PancakeView border: a blue outline when selected, none otherwise (App.xaml key "ButtonBorder").
    public class ButtonBorderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool selected && selected
                ? new Border { Color = Color.FromHex("#1E5CB3"), Thickness = 2 }
                : new Border { Color = Color.Transparent, Thickness = 0 };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
