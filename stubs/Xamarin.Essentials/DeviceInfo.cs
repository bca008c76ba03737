// Stand-in for Xamarin.Essentials (not served here): the device is an Android phone; AppInfo's settings screen.
using System;
using Xamarin.Forms.Platform.Phone;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Only Android and iOS exist here. Xamarin.Essentials also defines platforms such as UWP,
        /// tvOS and Unknown, and a Create factory.
        /// </summary>
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => name == other.name;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();

        public override string ToString() => name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        readonly string name;

        DeviceIdiom(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Only Phone, Tablet and Desktop exist here. Xamarin.Essentials also has TV, Watch and
        /// Unknown.
        /// </summary>
        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");

        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");

        public bool Equals(DeviceIdiom other) => name == other.name;

        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);

        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();

        public override string ToString() => name ?? string.Empty;

        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);

        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DevicePlatform CurrentPlatform => Platform;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
    }

    public static class AppInfo
    {
        // The phone has no settings screen of its own: it says that the app's settings were asked for.
        public static void ShowSettingsUI()
        {
            Phone.Notice("app settings opened");
        }
    }
}
