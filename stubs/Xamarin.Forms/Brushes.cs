// Stand-in for Xamarin.Forms (not served here): brushes, gradient stops, DoubleCollection and Shapes.Line.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Xamarin.Forms
{
    [TypeConverter(typeof(BrushTypeConverter))]
    public abstract partial class Brush : Element
    {
        public abstract bool IsEmpty { get; }

        public static implicit operator Brush(Color color) => new SolidColorBrush(color);
    }

    public partial class SolidColorBrush : Brush
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SolidColorBrush), Color.Default);

        public SolidColorBrush()
        {
        }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public override bool IsEmpty => Color.IsDefault;

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
    }

    public sealed partial class GradientStop : Element
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(GradientStop), Color.Default);
        public static readonly BindableProperty OffsetProperty = BindableProperty.Create(nameof(Offset), typeof(float), typeof(GradientStop), 0f);

        public GradientStop()
        {
        }

        public GradientStop(Color color, float offset)
        {
            Color = color;
            Offset = offset;
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public float Offset
        {
            get => (float)GetValue(OffsetProperty);
            set => SetValue(OffsetProperty, value);
        }
    }

    public sealed partial class GradientStopCollection : ObservableCollection<GradientStop>
    {
    }

    [ContentProperty(nameof(GradientStops))]
    public abstract partial class GradientBrush : Brush
    {
        GradientStopCollection _stops;

        protected GradientBrush()
        {
            GradientStops = new GradientStopCollection();
        }

        /// <summary>
        /// GradientStops is a plain property in this stub, with no GradientStopsProperty behind it,
        /// so it cannot be the target of a binding or a style setter; in Xamarin.Forms it is a
        /// bindable property of GradientBrush.
        /// </summary>
        public GradientStopCollection GradientStops
        {
            get => _stops;
            set
            {
                foreach (var stop in _stops ?? Enumerable.Empty<GradientStop>())
                    RemoveChild(stop);
                _stops = value;
                if (_stops == null)
                    return;
                foreach (var stop in _stops)
                    AddChild(stop);
                _stops.CollectionChanged += (s, e) =>
                {
                    foreach (GradientStop stop in e.OldItems ?? new object[0])
                        RemoveChild(stop);
                    foreach (GradientStop stop in e.NewItems ?? new object[0])
                        AddChild(stop);
                };
            }
        }

        public override bool IsEmpty => _stops == null || _stops.Count == 0;

        internal override IEnumerable<Element> ChildElements => base.ChildElements.Concat(_stops ?? Enumerable.Empty<GradientStop>());
    }

    public partial class LinearGradientBrush : GradientBrush
    {
        /// <summary>
        /// This stub gives LinearGradientBrush only the implicit parameterless constructor, while
        /// Xamarin.Forms also offers constructors that take a GradientStopCollection, alone or with
        /// the start and end points.
        /// </summary>
        public static readonly BindableProperty StartPointProperty = BindableProperty.Create(nameof(StartPoint), typeof(Point), typeof(LinearGradientBrush), new Point(0, 0));
        public static readonly BindableProperty EndPointProperty = BindableProperty.Create(nameof(EndPoint), typeof(Point), typeof(LinearGradientBrush), new Point(1, 1));

        public Point StartPoint
        {
            get => (Point)GetValue(StartPointProperty);
            set => SetValue(StartPointProperty, value);
        }

        public Point EndPoint
        {
            get => (Point)GetValue(EndPointProperty);
            set => SetValue(EndPointProperty, value);
        }
    }

    [TypeConverter(typeof(DoubleCollectionConverter))]
    public sealed partial class DoubleCollection : ObservableCollection<double>
    {
    }
}

namespace Xamarin.Forms.Shapes
{
    public abstract partial class Shape : View
    {
        public static readonly BindableProperty FillProperty = BindableProperty.Create(nameof(Fill), typeof(Brush), typeof(Shape), null);
        public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(Shape), null);
        public static readonly BindableProperty StrokeThicknessProperty = BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(Shape), 1.0);
        public static readonly BindableProperty StrokeDashArrayProperty = BindableProperty.Create(nameof(StrokeDashArray), typeof(DoubleCollection), typeof(Shape), null);
        public static readonly BindableProperty StrokeDashOffsetProperty = BindableProperty.Create(nameof(StrokeDashOffset), typeof(double), typeof(Shape), 0.0);

        public Brush Fill
        {
            get => (Brush)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        public Brush Stroke
        {
            get => (Brush)GetValue(StrokeProperty);
            set => SetValue(StrokeProperty, value);
        }

        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }

        public DoubleCollection StrokeDashArray
        {
            get => (DoubleCollection)GetValue(StrokeDashArrayProperty);
            set => SetValue(StrokeDashArrayProperty, value);
        }

        public double StrokeDashOffset
        {
            get => (double)GetValue(StrokeDashOffsetProperty);
            set => SetValue(StrokeDashOffsetProperty, value);
        }
    }

    public sealed partial class Line : Shape
    {
        public static readonly BindableProperty X1Property = BindableProperty.Create(nameof(X1), typeof(double), typeof(Line), 0.0);
        public static readonly BindableProperty Y1Property = BindableProperty.Create(nameof(Y1), typeof(double), typeof(Line), 0.0);
        public static readonly BindableProperty X2Property = BindableProperty.Create(nameof(X2), typeof(double), typeof(Line), 0.0);
        public static readonly BindableProperty Y2Property = BindableProperty.Create(nameof(Y2), typeof(double), typeof(Line), 0.0);

        public double X1
        {
            get => (double)GetValue(X1Property);
            set => SetValue(X1Property, value);
        }

        public double Y1
        {
            get => (double)GetValue(Y1Property);
            set => SetValue(Y1Property, value);
        }

        public double X2
        {
            get => (double)GetValue(X2Property);
            set => SetValue(X2Property, value);
        }

        public double Y2
        {
            get => (double)GetValue(Y2Property);
            set => SetValue(Y2Property, value);
        }
    }
}
