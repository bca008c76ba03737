// Stand-in for the Android platform (Mono.Android, not to be had here): the context handed to renderers and the resource-id hook.

namespace Android.Content
{
    // The activity a renderer is created for; the stand-in holds nothing.
    public class Context
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // Each Resource class's static constructor calls this; on Android it renumbers library ids at load,
        // here there is one assembly and the compiled-in constants are the ids.
        public static void UpdateIdValues()
        {
        }
    }
}
