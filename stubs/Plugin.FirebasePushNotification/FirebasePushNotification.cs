// Stand-in for Plugin.FirebasePushNotification (not served here): the device's push token and topic subscriptions.
using System;
using System.Collections.Generic;
using Plugin.FirebasePushNotification.Abstractions;

namespace Plugin.FirebasePushNotification.Abstractions
{
    public interface IFirebasePushNotification
    {
        string Token { get; }

        string[] SubscribedTopics { get; }

        event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

        void Subscribe(string topic);
    }
}

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new FirebasePushNotificationManager();
    }

    public class FirebasePushNotificationManager : IFirebasePushNotification
    {
        readonly object gate = new object();
        readonly List<string> topics = new List<string>();

        // Null until the platform hands one in through OnNewToken.
        public string Token { get; private set; }

        public string[] SubscribedTopics
        {
            get
            {
                lock (gate)
                {
                    return topics.ToArray();
                }
            }
        }

        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

        public void Subscribe(string topic)
        {
            if (string.IsNullOrWhiteSpace(topic))
            {
                throw new ArgumentException("A topic is needed.", nameof(topic));
            }
            // The stub only keeps the topic in this in-memory list; the plugin also subscribes the
            // device to the topic with Firebase Cloud Messaging.
            lock (gate)
            {
                if (!topics.Contains(topic))
                {
                    topics.Add(topic);
                }
            }
        }

        // The platform's side: the messaging service issued a new token for this device.
        public void OnNewToken(string token)
        {
            Token = token;
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
        }
    }
}
