/*
 * Wraps Xamarin.Forms MessagingCenter so subscribers and senders can pass messages by type alone
 * or by type plus an identifier string. A message only reaches callbacks registered with the same
 * type and identifier. Overloads without an identifier use the empty string, so they pair only
 * with each other. The SendOnUiThread variants queue the send on the main thread and return at
 * once.
 */
namespace Syretia.Samarium.Services {
    using System;
    using Xamarin.Forms;

    public static class MessagingService {
        public static void Subscribe<T>(object subscriber, Action<T> callback) where T : class {
            // Using an empty identifier lets this subscription match the identifier-free Send
            // overloads.
            MessagingCenter.Subscribe<T>(subscriber, string.Empty, callback);
        }

        public static void Subscribe<T>(object subscriber, string identifier, Action<T> callback) where T : class {
            MessagingCenter.Subscribe<T>(subscriber, identifier, callback);
        }

        public static void Unsubscribe<T>(object subscriber) where T : class {
            MessagingCenter.Unsubscribe<T>(subscriber, string.Empty);
        }

        public static void Unsubscribe<T>(object subscriber, string identifier) where T : class {
            MessagingCenter.Unsubscribe<T>(subscriber, identifier);
        }

        /// <summary>
        /// Any exception thrown here, including one from a subscriber callback, is caught and
        /// discarded. The identifier overload below lets such exceptions propagate.
        /// </summary>
        public static void Send<T>(T message) where T : class {
            try {
                MessagingCenter.Send<T>(message, string.Empty);
            }
            catch (Exception ex) {
            }
        }

        /// <summary>
        /// The outer catch covers failures while scheduling. The inner catch covers exceptions
        /// raised later on the main thread, where the caller can no longer observe them.
        /// </summary>
        public static void SendOnUiThread<T>(T message) where T : class {
            try {
                Device.BeginInvokeOnMainThread(() => {
                    try {
                        Send<T>(message);
                    }
                    catch {
                    }
                    ;
                });
            }
            catch (Exception ex) {
            }
        }

        public static void Send<T>(T message, string identifier) where T : class {
            MessagingCenter.Send<T>(message, identifier);
        }


        /// <summary>
        /// Unlike the overload without an identifier, only the queued send is guarded. An exception
        /// while scheduling reaches the caller.
        /// </summary>
        public static void SendOnUiThread<T>(T message, string identifier) where T : class {
            Device.BeginInvokeOnMainThread(() => {
                try {
                    Send<T>(message, identifier);
                }
                catch {
                }
                ;
            });
        }
    }
}
