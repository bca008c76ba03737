// Stand-in for Xamarin.Essentials (not served here): network state and its change event.
using System;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Internet
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        static NetworkAccess networkAccess = NetworkAccess.Internet;

        public static NetworkAccess NetworkAccess => networkAccess;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        // The platform's side (the phone or a test): the network came or went. Raises ConnectivityChanged on a change.
        public static void SetNetworkAccess(NetworkAccess access)
        {
            if (access == networkAccess)
            {
                return;
            }
            networkAccess = access;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
        }

        // The platform's side: a new app process starts with no subscribers and the network up.
        public static void Reset()
        {
            ConnectivityChanged = null;
            networkAccess = NetworkAccess.Internet;
        }
    }
}
