// Stand-in for Xamarin.Forms (not served here): OnPlatform<T>, On and OnIdiom<T>, values that depend on the device (an Android phone here).
using System.Collections.Generic;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    [ContentProperty(nameof(Platforms))]
    public class OnPlatform<T>
    {
        T _android, _ios, _default;
        bool _hasAndroid, _hasIOS, _hasDefault;

        public T Android
        {
            get => _android;
            set { _android = value; _hasAndroid = true; }
        }

        public T iOS
        {
            get => _ios;
            set { _ios = value; _hasIOS = true; }
        }

        public T Default
        {
            get => _default;
            set { _default = value; _hasDefault = true; }
        }

        public IList<On> Platforms { get; } = new List<On>();

        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            var platform = Device.RuntimePlatform;
            foreach (var on in onPlatform.Platforms)
            {
                if (on.Platform != null && on.Platform.Contains(platform))
                {
                    return (T)XamlConverter.Convert(on.Value, typeof(T));
                }
            }
            if (platform == Device.Android && onPlatform._hasAndroid)
            {
                return onPlatform._android;
            }
            if (platform == Device.iOS && onPlatform._hasIOS)
            {
                return onPlatform._ios;
            }
            if (onPlatform._hasDefault)
            {
                return onPlatform._default;
            }
            foreach (var on in onPlatform.Platforms)
            {
                if (on.Platform != null && on.Platform.Contains("Default"))
                {
                    return (T)XamlConverter.Convert(on.Value, typeof(T));
                }
            }
            return default(T);
        }
    }

    [ContentProperty(nameof(Value))]
    public sealed class On
    {
        public IList<string> Platform { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// Only Phone, Tablet and Default exist in this stub, so a value for another idiom has nowhere
    /// to go; the Xamarin.Forms OnIdiom&lt;T&gt; also has Desktop and TV.
    /// </summary>
    public class OnIdiom<T>
    {
        T _phone, _tablet, _default;
        bool _hasPhone, _hasTablet, _hasDefault;

        public T Phone
        {
            get => _phone;
            set { _phone = value; _hasPhone = true; }
        }

        public T Tablet
        {
            get => _tablet;
            set { _tablet = value; _hasTablet = true; }
        }

        public T Default
        {
            get => _default;
            set { _default = value; _hasDefault = true; }
        }

        public static implicit operator T(OnIdiom<T> onIdiom)
        {
            if (Device.Idiom == TargetIdiom.Phone && onIdiom._hasPhone)
            {
                return onIdiom._phone;
            }
            if (Device.Idiom == TargetIdiom.Tablet && onIdiom._hasTablet)
            {
                return onIdiom._tablet;
            }
            return onIdiom._hasDefault ? onIdiom._default : default(T);
        }
    }
}
