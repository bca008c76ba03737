// Stand-in for Xamarin.CommunityToolkit (not served here): the toolkit's start-up call, and the namespaces the app imports without using anything from them.

namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        // The platform head calls this at start; the stand-in has no platform renderers to register.
        public static void Init()
        {
        }
    }
}

// Each holds only a marker, so that the app's using directives resolve.
namespace Xamarin.CommunityToolkit.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xamarin.CommunityToolkit.ObjectModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xamarin.CommunityToolkit.UI.Views.Options
{
    internal static class NamespaceMarker
    {
    }
}
