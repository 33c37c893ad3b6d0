/*
 * Supplies the default title and explanation shown when the application can't be used, and sends
 * the two commands that page offers: open the store front, or check usability again. Both commands
 * go over Messaging with no data, so whatever subscribes to them decides what happens.
 */
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;

namespace CalveTor.Nitrogen.Common.Helpers
{
    /// <summary>
    /// What the usability page says and sends.
    /// </summary>
    public static class ApplicationUsabilityHelper
    {
        public static string GetDefaultReasonTitle(ApplicationUnusableReason reason)
        {
            // Every reason except UpdateRequired gets the version-not-confirmed text.
            return reason == ApplicationUnusableReason.UpdateRequired ? "Update required" : "Version not confirmed";
        }

        public static string GetDefaultReasonInformationMessage(ApplicationUnusableReason reason)
        {
            return reason == ApplicationUnusableReason.UpdateRequired
                ? "This version of the application is no longer supported. Please update the application to continue."
                : "The application could not confirm its version with the server. Please check your connection and try again.";
        }

        public static void SendOpenStoreFrontCommand()
        {
            Messaging.Send(new OpenStoreFrontCommand());
        }

        public static void SendCheckApplicationUsabilityCommand()
        {
            Messaging.Send(new CheckApplicationUsabilityCommand());
        }
    }
}
