using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Helpers
{
    /// <summary>
    /// Modal navigation on the application's main page.
    /// </summary>
    public static class NavigationHelper
    {
        private static INavigation Navigation => Application.Current.MainPage.Navigation;

        public static Task PushModalAsync(Page page, bool animated = true)
        {
            return Navigation.PushModalAsync(page, animated);
        }

        public static async Task PushModalIfNotOnStackAsync<T>(Page page, bool animated = true) where T : Page
        {
            if (!HasViewOnModalStack<T>())
            {
                await Navigation.PushModalAsync(page, animated);
            }
        }

        public static Task<Page> PopModalAsync(bool animated = true)
        {
            return Navigation.PopModalAsync(animated);
        }

        /// <summary>
        /// Pops the modal stack down to and including the top-most page of type T.
        /// </summary>
        public static async Task PopIfOnStackAsync<T>(bool animated = true) where T : Page
        {
            while (HasViewOnModalStack<T>())
            {
                await Navigation.PopModalAsync(animated);
            }
        }

        public static bool HasViewOnModalStack<T>() where T : Page
        {
            return Navigation.ModalStack.Any(page => page is T);
        }

        public static async Task PopToRootAndPushModalAsync(Page page, bool animated = true, bool clearModalStack = false)
        {
            while (clearModalStack && Navigation.ModalStack.Count > 0)
            {
                await Navigation.PopModalAsync(animated);
            }

            // Only a page stack (a NavigationPage's) has a root to pop to.
            if (Navigation.NavigationStack.Count > 1)
                await Navigation.PopToRootAsync(animated);
            await Navigation.PushModalAsync(page, animated);
        }
    }
}
