// Stand-in for Xamarin.Forms (not served here): TypeConverter, its attribute, ContentPropertyAttribute and the string converters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed partial class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Parameter, AllowMultiple = false)]
    public sealed partial class TypeConverterAttribute : Attribute
    {
        public TypeConverterAttribute(Type type)
        {
            ConverterTypeName = type.AssemblyQualifiedName;
        }

        public TypeConverterAttribute(string typeName)
        {
            ConverterTypeName = typeName;
        }

        public string ConverterTypeName { get; }
    }

    public abstract partial class TypeConverter
    {
        /// <summary>
        /// A null source type simply gives false in this stub, unlike Xamarin.Forms, which throws
        /// ArgumentNullException.
        /// </summary>
        public virtual bool CanConvertFrom(Type sourceType) => sourceType == typeof(string);

        public virtual object ConvertFrom(CultureInfo culture, object o) => o is string s ? ConvertFromInvariantString(s) : o;

        public object ConvertFrom(object o) => ConvertFrom(CultureInfo.InvariantCulture, o);

        public virtual object ConvertFromInvariantString(string value) => throw new NotImplementedException();

        internal static double[] Numbers(string value, Type type)
        {
            try
            {
                return value.Split(',').Select(p => double.Parse(p.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture)).ToArray();
            }
            catch (FormatException)
            {
                throw Fail(value, type);
            }
        }

        internal static InvalidOperationException Fail(string value, Type type)
            => new InvalidOperationException($"Cannot convert \"{value}\" into {type}");
    }

    public partial class ColorTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim();
            if (string.IsNullOrEmpty(text))
                throw Fail(value, typeof(Color));
            // This stub recognises only hex strings, "Default" and the names of static Color
            // fields; Xamarin.Forms also accepts rgb(), rgba(), hsl() and hsla() notation, which
            // throws the conversion error here.
            if (text.StartsWith("#"))
                return Color.FromHex(text);
            if (text.StartsWith("Color.", StringComparison.Ordinal))
                text = text.Substring(6);
            if (string.Equals(text, "Default", StringComparison.OrdinalIgnoreCase))
                return Color.Default;
            var field = typeof(Color).GetRuntimeFields().FirstOrDefault(f => f.IsStatic && f.FieldType == typeof(Color) && string.Equals(f.Name, text, StringComparison.OrdinalIgnoreCase));
            if (field != null)
                return field.GetValue(null);
            throw Fail(value, typeof(Color));
        }
    }

    public partial class ThicknessTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var n = Numbers(value, typeof(Thickness));
            switch (n.Length)
            {
                case 1: return new Thickness(n[0]);
                case 2: return new Thickness(n[0], n[1]);
                case 4: return new Thickness(n[0], n[1], n[2], n[3]);
                default: throw Fail(value, typeof(Thickness));
            }
        }
    }

    public partial class CornerRadiusTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var n = Numbers(value, typeof(CornerRadius));
            switch (n.Length)
            {
                case 1: return new CornerRadius(n[0]);
                case 4: return new CornerRadius(n[0], n[1], n[2], n[3]);
                default: throw Fail(value, typeof(CornerRadius));
            }
        }
    }

    public partial class GridLengthTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim() ?? "";
            if (string.Equals(text, "auto", StringComparison.OrdinalIgnoreCase))
                return GridLength.Auto;
            if (text == "*")
                return GridLength.Star;
            var style = NumberStyles.Number;
            if (text.EndsWith("*") && double.TryParse(text.Substring(0, text.Length - 1), style, CultureInfo.InvariantCulture, out var star))
                return new GridLength(star, GridUnitType.Star);
            if (double.TryParse(text, style, CultureInfo.InvariantCulture, out var abs))
                return new GridLength(abs);
            throw Fail(value, typeof(GridLength));
        }
    }

    public partial class ColumnDefinitionCollectionTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var converter = new GridLengthTypeConverter();
            var collection = new ColumnDefinitionCollection();
            foreach (var part in value.Split(','))
                collection.Add(new ColumnDefinition { Width = (GridLength)converter.ConvertFromInvariantString(part) });
            return collection;
        }
    }

    public partial class RowDefinitionCollectionTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var converter = new GridLengthTypeConverter();
            var collection = new RowDefinitionCollection();
            foreach (var part in value.Split(','))
                collection.Add(new RowDefinition { Height = (GridLength)converter.ConvertFromInvariantString(part) });
            return collection;
        }
    }

    public partial class LayoutOptionsConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim() ?? "";
            if (text.StartsWith("LayoutOptions.", StringComparison.Ordinal))
                text = text.Substring(14);
            var field = typeof(LayoutOptions).GetRuntimeFields().FirstOrDefault(f => f.IsStatic && f.FieldType == typeof(LayoutOptions) && string.Equals(f.Name, text, StringComparison.OrdinalIgnoreCase));
            if (field == null)
                throw Fail(value, typeof(LayoutOptions));
            return field.GetValue(null);
        }
    }

    public partial class PointTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var n = Numbers(value, typeof(Point));
            if (n.Length != 2)
                throw Fail(value, typeof(Point));
            return new Point(n[0], n[1]);
        }
    }

    public partial class RectangleTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var parts = value.Split(',').Select(p => p.Trim()).ToArray();
            if (parts.Length != 4)
                throw Fail(value, typeof(Rectangle));
            double P(string p) => string.Equals(p, "AutoSize", StringComparison.OrdinalIgnoreCase) ? AbsoluteLayout.AutoSize : double.Parse(p, NumberStyles.Number, CultureInfo.InvariantCulture);
            return new Rectangle(P(parts[0]), P(parts[1]), P(parts[2]), P(parts[3]));
        }
    }

    public partial class BoundsTypeConverter : TypeConverter
    {
        /// <summary>
        /// This stub requires exactly four comma-separated parts and lets AutoSize stand for any of
        /// them. Xamarin.Forms also accepts a two-number "x, y" form, with width and height set to
        /// AutoSize, which throws here.
        /// </summary>
        public override object ConvertFromInvariantString(string value) => new RectangleTypeConverter().ConvertFromInvariantString(value);
    }

    public partial class KeyboardTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim() ?? "";
            if (text.StartsWith("Keyboard.", StringComparison.Ordinal))
                text = text.Substring(9);
            var prop = typeof(Keyboard).GetRuntimeProperties().FirstOrDefault(p => p.GetMethod.IsStatic && string.Equals(p.Name, text, StringComparison.OrdinalIgnoreCase));
            if (prop == null)
                throw Fail(value, typeof(Keyboard));
            return prop.GetValue(null);
        }
    }

    public partial class FontSizeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim() ?? "";
            if (double.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var size))
                return size;
            if (text.StartsWith("NamedSize.", StringComparison.Ordinal))
                text = text.Substring(10);
            if (Enum.TryParse<NamedSize>(text, true, out var named))
                return Device.GetNamedSize(named, typeof(Label));
            throw Fail(value, typeof(double));
        }
    }

    public partial class FontAttributesConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var result = FontAttributes.None;
            foreach (var part in (value ?? "").Split(',', '|'))
            {
                var text = part.Trim();
                if (text.StartsWith("FontAttributes.", StringComparison.Ordinal))
                    text = text.Substring(15);
                if (text.Length == 0)
                    continue;
                if (!Enum.TryParse<FontAttributes>(text, true, out var one))
                    throw Fail(value, typeof(FontAttributes));
                result |= one;
            }
            return result;
        }
    }

    public partial class TextAlignmentConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim() ?? "";
            if (text.StartsWith("TextAlignment.", StringComparison.Ordinal))
                text = text.Substring(14);
            if (string.Equals(text, "Left", StringComparison.OrdinalIgnoreCase))
                return TextAlignment.Start;
            if (string.Equals(text, "Right", StringComparison.OrdinalIgnoreCase))
                return TextAlignment.End;
            if (Enum.TryParse<TextAlignment>(text, true, out var alignment))
                return alignment;
            throw Fail(value, typeof(TextAlignment));
        }
    }

    public partial class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            // A null string gives a null image source in this stub, unlike Xamarin.Forms, which
            // throws InvalidOperationException for null.
            if (value == null)
                return null;
            return Uri.TryCreate(value, UriKind.Absolute, out var uri) && uri.Scheme != "file"
                ? ImageSource.FromUri(uri)
                : ImageSource.FromFile(value);
        }
    }

    public partial class WebViewSourceTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => new UrlWebViewSource { Url = value };
    }

    public partial class BrushTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => new SolidColorBrush((Color)new ColorTypeConverter().ConvertFromInvariantString(value));
    }

    public partial class DoubleCollectionConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var collection = new DoubleCollection();
            var parts = value.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var n in Numbers(string.Join(",", parts), typeof(DoubleCollection)))
                collection.Add(n);
            return collection;
        }
    }

    public partial class ListStringTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => (value ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
    }

    public partial class EasingTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = value?.Trim() ?? "";
            if (text.StartsWith("Easing.", StringComparison.Ordinal))
                text = text.Substring(7);
            var field = typeof(Easing).GetRuntimeFields().FirstOrDefault(f => f.IsStatic && f.FieldType == typeof(Easing) && string.Equals(f.Name, text, StringComparison.OrdinalIgnoreCase));
            if (field == null)
                throw Fail(value, typeof(Easing));
            return field.GetValue(null);
        }
    }

    public partial class UriTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => string.IsNullOrWhiteSpace(value) ? null : new Uri(value, UriKind.RelativeOrAbsolute);
    }

    public partial class ConstraintTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var size))
                return Constraint.Constant(size);
            throw Fail(value, typeof(Constraint));
        }
    }
}
