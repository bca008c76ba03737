// Stand-in for Xamarin.Forms (not served here): turns XAML text (and markup-extension results) into values of a property's type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    internal static class XamlConverter
    {
        // converterSource: the property (or attached Get method) whose [TypeConverter] wins over the type's own.
        internal static object Convert(object value, Type type, MemberInfo converterSource = null,
            Func<string, Type> typeResolver = null, Func<string, BindableProperty> propertyResolver = null)
        {
            if (type == null || type == typeof(object) || value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (value is string text)
            {
                var converter = ValueConversion.FindTypeConverter(converterSource);
                if (converter != null)
                {
                    return converter.ConvertFromInvariantString(text);
                }
                var underlying = Nullable.GetUnderlyingType(type);
                if (underlying != null)
                {
                    if (text.Trim().Length == 0)
                    {
                        return null;
                    }
                    type = underlying;
                }
                if (type == typeof(Type) && typeResolver != null)
                {
                    return typeResolver(text);
                }
                if (type == typeof(BindableProperty) && propertyResolver != null)
                {
                    return propertyResolver(text);
                }
                if (type != typeof(string) && type.IsAssignableFrom(typeof(List<string>)))
                {
                    return text.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
                }
                if (ValueConversion.TryConvertFromString(text, type, out var parsed))
                {
                    return parsed;
                }
                throw new FormatException("Cannot convert \"" + text + "\" to " + type.Name);
            }
            if (ValueConversion.TryConvert(value, type, out var result))
            {
                return result;
            }
            throw new InvalidCastException("Cannot assign a " + value.GetType().Name + " to a property of type " + type.Name);
        }
    }
}
