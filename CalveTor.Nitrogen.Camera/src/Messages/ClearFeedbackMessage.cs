/*
 * Empty signal sent by FeedbackHelper.ClearFeedback to clear shown feedback.
 */
namespace CalveTor.Nitrogen.Camera.Messages
{
    public class ClearFeedbackMessage
    {
    }
}
