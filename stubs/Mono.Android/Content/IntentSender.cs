// Stand-in for Android.Content.IntentSender of Mono.Android: its exception, thrown when what it
// would start cannot be started.
using System;

namespace Android.Content
{
    public class IntentSender
    {
        public class SendIntentException : Exception
        {
            public SendIntentException(string message) : base(message)
            {
            }
        }
    }
}
