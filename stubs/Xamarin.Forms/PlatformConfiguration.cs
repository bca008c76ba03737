// Stand-in for Xamarin.Forms (not served here): platform-specifics (On<Android>()); the stand-in phone ignores them.
namespace Xamarin.Forms
{
    public interface IConfigPlatform
    {
    }

    public interface IConfigElement<out T> where T : Element
    {
        T Element { get; }
    }

    public interface IPlatformElementConfiguration<out TPlatform, out TElement> : IConfigElement<TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
    }

    public interface IElementConfiguration<out TElement> where TElement : Element
    {
        IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform;
    }

    internal sealed class PlatformElementConfiguration<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
        public PlatformElementConfiguration(TElement element)
        {
            Element = element;
        }

        public TElement Element { get; }
    }

    public partial class Button : IElementConfiguration<Button>
    {
        /// <summary>
        /// Each call builds a new configuration object here, while Xamarin.Forms keeps one per
        /// platform in a registry and hands back that same object on later calls.
        /// </summary>
        public IPlatformElementConfiguration<T, Button> On<T>() where T : IConfigPlatform => new PlatformElementConfiguration<T, Button>(this);
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed partial class Android : IConfigPlatform
    {
    }

    public sealed partial class iOS : IConfigPlatform
    {
    }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    public static partial class Button
    {
        // Android draws no shadow under the button; the stand-in phone draws none anyway.
        public static IPlatformElementConfiguration<Android, Xamarin.Forms.Button> RemoveElevation(this IPlatformElementConfiguration<Android, Xamarin.Forms.Button> config)
        {
            return config;
        }
    }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    public static partial class Page
    {
    }
}
