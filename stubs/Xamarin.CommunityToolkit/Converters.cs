// Stand-in for Xamarin.CommunityToolkit (not served here): the value converters the app uses.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Invert(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Invert(value);

        static object Invert(object value)
        {
            if (value is bool b)
            {
                return !b;
            }
            throw new ArgumentException("InvertedBoolConverter needs a bool, not " + (value?.GetType().Name ?? "null") + ".", nameof(value));
        }
    }

    // ListView.ItemTapped's args to the tapped item.
    public class ItemTappedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            if (value is ItemTappedEventArgs args)
            {
                return args.Item;
            }
            throw new ArgumentException("ItemTappedEventArgsConverter needs ItemTappedEventArgs.", nameof(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    // ListView.ItemSelected's args to the selected item.
    public class ItemSelectedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            if (value is SelectedItemChangedEventArgs args)
            {
                return args.SelectedItem;
            }
            throw new ArgumentException("ItemSelectedEventArgsConverter needs SelectedItemChangedEventArgs.", nameof(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
