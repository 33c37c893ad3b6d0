using CalveTor.Nitrogen.Camera.Messages;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Camera
{
    /// <summary>
    /// Each message object is passed as the MessagingCenter sender, so subscribers must use its
    /// class as the sender type.
    /// </summary>
    public static class FeedbackHelper
    {
        /// <summary>
        /// Clears the current feedback.
        /// </summary>
        public static void ClearFeedback()
        {
            MessagingCenter.Send(new ClearFeedbackMessage(), MessageTypes.ClearFeedback);
        }

        /// <summary>
        /// Gives feedback to the user
        /// </summary>
        /// <param name="message">The message.</param>
        public static void GiveFeedback(string message)
        {
            MessagingCenter.Send(new GiveFeedbackMessage {Message = message}, MessageTypes.GiveFeedback);
        }
    }
}
