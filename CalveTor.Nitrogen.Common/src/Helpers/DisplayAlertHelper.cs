using System;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Helpers
{
    /// <summary>
    /// Shows a DisplayAlertData on a page: with an Accept text it asks, otherwise it informs.
    /// </summary>
    public static class DisplayAlertHelper
    {
        /// <summary>
        /// True when the user accepted; an alert with only a cancel button gives false.
        /// </summary>
        public static async Task<bool> DisplayAlert(Page page, DisplayAlertData data)
        {
            if (string.IsNullOrEmpty(data.Accept))
            {
                await page.DisplayAlert(data.Title, data.Message, data.Cancel).ConfigureAwait(true);
                return false;
            }

            return await page.DisplayAlert(data.Title, data.Message, data.Accept, data.Cancel).ConfigureAwait(true);
        }

        public static void DisplayAlertOnMainThread(Page page, DisplayAlertData data)
        {
            Device.BeginInvokeOnMainThread(async () => await DisplayAlert(page, data));
        }

        /// <summary>
        /// Asks on the main thread and runs onAccept or onCancel with the answer.
        /// </summary>
        public static void PromptUserOnMainThread(this Page page, DisplayAlertData data, Action onAccept, Action onCancel = null)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await DisplayAlert(page, data))
                {
                    onAccept?.Invoke();
                }
                else
                {
                    onCancel?.Invoke();
                }
            });
        }
    }
}
