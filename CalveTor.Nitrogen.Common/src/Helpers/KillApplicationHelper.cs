using CalveTor.Nitrogen.Common.Contracts.Messages;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Helpers
{
    public static class KillApplicationHelper
    {
        /// <summary>
        /// Asks for the application to be ended on behalf of the page.
        /// </summary>
        public static void BroadcastKillApplication(Page requestingPage)
        {
            Messaging.Send(new KillApplicationMessage { RequestingPage = requestingPage });
        }
    }
}
