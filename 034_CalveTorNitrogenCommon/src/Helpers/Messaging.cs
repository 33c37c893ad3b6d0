using System;
using GalaSoft.MvvmLight.Messaging;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Helpers
{
    /// <summary>
    /// The application's message bus: commands and events go through the default messenger.
    /// </summary>
    public static class Messaging
    {
        public static void Send<T>(T message)
        {
            Messenger.Default.Send(message);
        }

        public static void SendOnUiThread<T>(T message)
        {
            Device.BeginInvokeOnMainThread(() => Send(message));
        }

        public static void Subscribe<T>(object recipient, Action<T> action)
        {
            Messenger.Default.Register(recipient, action);
        }

        public static void Subscribe<T>(object recipient, object token, Action<T> action)
        {
            Messenger.Default.Register(recipient, token, action);
        }

        public static void Unsubscribe<T>(object recipient)
        {
            Messenger.Default.Unregister<T>(recipient);
        }
    }
}
