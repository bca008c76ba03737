// Stand-in for Syncfusion.Licensing (not served here): license registration. The stand-in can check no key, so it
// refuses every key: as the vendor's controls do with a key they don't accept, they keep working, and the phone shows
// once, when the first Syncfusion control is created, a notice that the license key is not valid.
// No setting, variable or test switches the notice off.
using Xamarin.Forms.Platform.Phone;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        static bool noticeShown;

        // The key is refused: the next control created shows the notice.
        public static void RegisterLicense(string licenseKey)
        {
            noticeShown = false;
        }

        // Each Syncfusion control checks the license when it is created.
        internal static void ValidateLicense()
        {
            if (noticeShown)
                return;
            noticeShown = true;
            Phone.Notice("Syncfusion license: the registered license key is not valid. Please register a valid license key.");
        }
    }
}
