// Stand-in for Xamarin.Forms.PancakeView (not served here): a ContentView with rounded corners, shadow, border and gradient settings; the text phone shows only its content.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public static readonly BindableProperty ShadowProperty =
            BindableProperty.Create(nameof(Shadow), typeof(DropShadow), typeof(PancakeView), null);

        public static readonly BindableProperty BorderProperty =
            BindableProperty.Create(nameof(Border), typeof(Border), typeof(PancakeView), null);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PancakeView), default(Color));

        public static readonly BindableProperty BackgroundGradientAngleProperty =
            BindableProperty.Create(nameof(BackgroundGradientAngle), typeof(int), typeof(PancakeView), 0);

        public static readonly BindableProperty BackgroundGradientStartColorProperty =
            BindableProperty.Create(nameof(BackgroundGradientStartColor), typeof(Color), typeof(PancakeView), default(Color));

        public static readonly BindableProperty BackgroundGradientEndColorProperty =
            BindableProperty.Create(nameof(BackgroundGradientEndColor), typeof(Color), typeof(PancakeView), default(Color));

        public static readonly BindableProperty BackgroundGradientStartPointProperty =
            BindableProperty.Create(nameof(BackgroundGradientStartPoint), typeof(Point), typeof(PancakeView), new Point(0, 0));

        public static readonly BindableProperty BackgroundGradientEndPointProperty =
            BindableProperty.Create(nameof(BackgroundGradientEndPoint), typeof(Point), typeof(PancakeView), new Point(1, 0));

        public static readonly BindableProperty BackgroundGradientStopsProperty =
            BindableProperty.Create(nameof(BackgroundGradientStops), typeof(GradientStopCollection), typeof(PancakeView), null,
                defaultValueCreator: bindable => ((PancakeView)bindable).CreateStops(),
                propertyChanged: (bindable, oldValue, newValue) => ((PancakeView)bindable).OnStopsChanged((GradientStopCollection)oldValue, (GradientStopCollection)newValue));

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public DropShadow Shadow
        {
            get => (DropShadow)GetValue(ShadowProperty);
            set => SetValue(ShadowProperty, value);
        }

        public Border Border
        {
            get => (Border)GetValue(BorderProperty);
            set => SetValue(BorderProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public int BackgroundGradientAngle
        {
            get => (int)GetValue(BackgroundGradientAngleProperty);
            set => SetValue(BackgroundGradientAngleProperty, value);
        }

        public Color BackgroundGradientStartColor
        {
            get => (Color)GetValue(BackgroundGradientStartColorProperty);
            set => SetValue(BackgroundGradientStartColorProperty, value);
        }

        public Color BackgroundGradientEndColor
        {
            get => (Color)GetValue(BackgroundGradientEndColorProperty);
            set => SetValue(BackgroundGradientEndColorProperty, value);
        }

        public Point BackgroundGradientStartPoint
        {
            get => (Point)GetValue(BackgroundGradientStartPointProperty);
            set => SetValue(BackgroundGradientStartPointProperty, value);
        }

        public Point BackgroundGradientEndPoint
        {
            get => (Point)GetValue(BackgroundGradientEndPointProperty);
            set => SetValue(BackgroundGradientEndPointProperty, value);
        }

        public GradientStopCollection BackgroundGradientStops
        {
            get => (GradientStopCollection)GetValue(BackgroundGradientStopsProperty);
            set => SetValue(BackgroundGradientStopsProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            PassBindingContext();
        }

        GradientStopCollection CreateStops()
        {
            var stops = new GradientStopCollection();
            stops.CollectionChanged += OnStopsCollectionChanged;
            return stops;
        }

        void OnStopsChanged(GradientStopCollection oldStops, GradientStopCollection newStops)
        {
            if (oldStops != null)
            {
                oldStops.CollectionChanged -= OnStopsCollectionChanged;
            }
            if (newStops != null)
            {
                newStops.CollectionChanged += OnStopsCollectionChanged;
            }
            PassBindingContext();
        }

        void OnStopsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => PassBindingContext();

        // Gradient stops bind against the view's BindingContext (e.g. Color="{Binding PositionColor}").
        void PassBindingContext()
        {
            var stops = (GradientStopCollection)GetValue(BackgroundGradientStopsProperty);
            if (stops == null)
            {
                return;
            }
            foreach (var stop in stops)
            {
                SetInheritedBindingContext(stop, BindingContext);
            }
        }
    }

    public class GradientStop : BindableObject
    {
        public static readonly BindableProperty OffsetProperty =
            BindableProperty.Create(nameof(Offset), typeof(float), typeof(GradientStop), 0f);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(GradientStop), default(Color));

        public float Offset
        {
            get => (float)GetValue(OffsetProperty);
            set => SetValue(OffsetProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
    }

    public class GradientStopCollection : ObservableCollection<GradientStop>
    {
    }

    /// <summary>
    /// Only Color and Offset are kept here. The library's DropShadow also carries BlurRadius and
    /// Opacity.
    /// </summary>
    public class DropShadow : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(DropShadow), default(Color));

        public static readonly BindableProperty OffsetProperty =
            BindableProperty.Create(nameof(Offset), typeof(Point), typeof(DropShadow), default(Point));

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Point Offset
        {
            get => (Point)GetValue(OffsetProperty);
            set => SetValue(OffsetProperty, value);
        }
    }

    /// <summary>
    /// Only Color and Thickness are kept here. The library's Border also has settings such as
    /// DashPattern and DrawingStyle.
    /// </summary>
    public class Border : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(Border), default(Color));

        public static readonly BindableProperty ThicknessProperty =
            BindableProperty.Create(nameof(Thickness), typeof(int), typeof(Border), 0);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public int Thickness
        {
            get => (int)GetValue(ThicknessProperty);
            set => SetValue(ThicknessProperty, value);
        }
    }

    // {ShadowMarkupExtension Color=..., Offset='0,10'} gives a DropShadow.
    public class ShadowMarkupExtension : BindableObject, IMarkupExtension<DropShadow>
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(ShadowMarkupExtension), default(Color));

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Point Offset { get; set; }

        /// <summary>
        /// Only Color and Offset are copied, whereas the library's shadow markup extension also
        /// takes BlurRadius and Opacity.
        /// </summary>
        public DropShadow ProvideValue(IServiceProvider serviceProvider) => new DropShadow { Color = Color, Offset = Offset };

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    // {BorderMarkupExtension Color=..., Thickness=...} gives a Border.
    public class BorderMarkupExtension : BindableObject, IMarkupExtension<Border>
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(BorderMarkupExtension), default(Color));

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public int Thickness { get; set; }

        public Border ProvideValue(IServiceProvider serviceProvider) => new Border { Color = Color, Thickness = Thickness };

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
