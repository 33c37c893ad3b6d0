using System;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Helpers
{
    /// <summary>
    /// The application's message bus over Xamarin.Forms' MessagingCenter: a message goes out under
    /// the empty key unless a subscriber names another, so it also reaches those that subscribe
    /// through MessagingCenter with the empty key.
    /// </summary>
    public static class Messaging
    {
        public static void Send<T>(T message) where T : class
        {
            MessagingCenter.Send(message, string.Empty);
        }

        public static void SendOnUiThread<T>(T message) where T : class
        {
            Device.BeginInvokeOnMainThread(() => Send(message));
        }

        public static void Subscribe<T>(object recipient, Action<T> action) where T : class
        {
            MessagingCenter.Subscribe(recipient, string.Empty, action);
        }

        public static void Subscribe<T>(object recipient, string token, Action<T> action) where T : class
        {
            MessagingCenter.Subscribe(recipient, token, action);
        }

        public static void Unsubscribe<T>(object recipient) where T : class
        {
            MessagingCenter.Unsubscribe<T>(recipient, string.Empty);
        }
    }
}
