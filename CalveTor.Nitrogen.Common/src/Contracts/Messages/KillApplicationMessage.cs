using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Contracts.Messages
{
    /// <summary>
    /// Asks for the application to be ended, naming the page that asks.
    /// </summary>
    public class KillApplicationMessage
    {
        public Page RequestingPage { get; set; }
    }
}
