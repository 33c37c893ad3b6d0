using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace CalveTor.Silicon.Helpers
{
    public static class ToolbarItemHelper
    {
        /// <summary>
        /// Adds the toolbar items that the pages share: Exit, which asks for the application to be
        /// ended on behalf of the page.
        /// </summary>
        public static void AddToolbarItems(Page page)
        {
            page.ToolbarItems.Add(new ToolbarItem("Exit", null, () => KillApplicationHelper.BroadcastKillApplication(page)));
        }
    }
}
