// Stand-in for Android.Content.Intent of Mono.Android: a request to another activity.
namespace Android.Content
{
    public class Intent
    {
        public const string ActionDial = "android.intent.action.DIAL";

        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// Read-only here; Mono.Android's Intent also lets Action be set.
        /// </summary>
        public string Action { get; }

        public Net.Uri Data { get; }
    }
}
