// Stand-in for FFImageLoading (not served here): the cached image views; the text phone shows them as images and loads nothing, so the cache settings only hold their values.
using System;
using FFImageLoading.Cache;
using Xamarin.Forms;

namespace FFImageLoading
{
    // Marks the namespace, which the app imports without using anything from it.
    internal static class NamespaceMarker
    {
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        All
    }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage), null);

        public static readonly BindableProperty DownsampleWidthProperty =
            BindableProperty.Create(nameof(DownsampleWidth), typeof(double), typeof(CachedImage), 0.0);

        public static readonly BindableProperty DownsampleHeightProperty =
            BindableProperty.Create(nameof(DownsampleHeight), typeof(double), typeof(CachedImage), 0.0);

        public static readonly BindableProperty CacheDurationProperty =
            BindableProperty.Create(nameof(CacheDuration), typeof(TimeSpan), typeof(CachedImage), TimeSpan.Zero);

        public static readonly BindableProperty CacheTypeProperty =
            BindableProperty.Create(nameof(CacheType), typeof(CacheType), typeof(CachedImage), CacheType.All);

        // The image shown when Source fails to load (the text phone loads no image data).
        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        public double DownsampleWidth
        {
            get => (double)GetValue(DownsampleWidthProperty);
            set => SetValue(DownsampleWidthProperty, value);
        }

        public double DownsampleHeight
        {
            get => (double)GetValue(DownsampleHeightProperty);
            set => SetValue(DownsampleHeightProperty, value);
        }

        public TimeSpan CacheDuration
        {
            get => (TimeSpan)GetValue(CacheDurationProperty);
            set => SetValue(CacheDurationProperty, value);
        }

        public CacheType CacheType
        {
            get => (CacheType)GetValue(CacheTypeProperty);
            set => SetValue(CacheTypeProperty, value);
        }
    }

    // A file name or address to an ImageSource, as Xamarin.Forms converts them.
    public class ImageSourceConverter : TypeConverter
    {
        static readonly Xamarin.Forms.ImageSourceConverter Forms = new Xamarin.Forms.ImageSourceConverter();

        public override object ConvertFromInvariantString(string value) => Forms.ConvertFromInvariantString(value);
    }
}

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : FFImageLoading.Forms.CachedImage
    {
    }
}
