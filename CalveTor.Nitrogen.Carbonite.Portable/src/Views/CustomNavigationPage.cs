/*
 * Whenever a page is popped, starts an asynchronous cleanup if it is a WorkflowView, then detaches
 * the popped page's binding context.
 */
using System;
using System.Threading.Tasks;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Carbonite.Portable.Visitors;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using Xamarin.Forms;
using CalveTor.Nitrogen.Common;

namespace CalveTor.Nitrogen.Carbonite.Portable.Views
{
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page page) : base(page)
        {
            Initialize();
        }

        void Initialize()
        {
            Popped += CustomNavigationPage_Popped;
        }

        void CustomNavigationPage_Popped(object sender, NavigationEventArgs e)
        {
            var navpage = e.Page as WorkflowView;
            if (navpage != null)
                Task.Run(async () =>
                {
                    await navpage.CleanupPage();
                }).ContinueWithSafely();
            // This runs once the cleanup has been queued, not once it finishes, so CleanupPage may
            // run after the binding context is already null.
            e.Page.BindingContext = null;
        }
    }
}
