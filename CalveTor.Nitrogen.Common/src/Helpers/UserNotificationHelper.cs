/*
 * Shows an alert with one OK button over the application's current main page. NotifyUser passes
 * its title and message straight to ShowAlert.
 */
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Helpers
{
    /// <summary>
    /// Tells the user something on the current main page.
    /// </summary>
    public static class UserNotificationHelper
    {
        public static void ShowAlert(string title, string message)
        {
            // Application.Current.MainPage is read on each call, so the alert goes over whichever
            // page is main at that moment.
            DisplayAlertHelper.DisplayAlertOnMainThread(Application.Current.MainPage, new DisplayAlertData(title, message, "OK"));
        }

        public static void NotifyUser(string title, string message)
        {
            ShowAlert(title, message);
        }
    }
}
