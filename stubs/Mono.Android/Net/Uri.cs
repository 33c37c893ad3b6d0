// Stand-in for Android.Net.Uri of Mono.Android.
namespace Android.Net
{
    public class Uri
    {
        readonly string _text;

        Uri(string text)
        {
            _text = text;
        }

        /// <summary>
        /// Accepts null, unlike Android's Uri.Parse, which throws.
        /// </summary>
        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => _text;
    }
}
