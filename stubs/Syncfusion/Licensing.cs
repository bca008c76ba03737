// Stand-in for Syncfusion.Licensing (not served here): license registration, which here records and checks nothing.

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
