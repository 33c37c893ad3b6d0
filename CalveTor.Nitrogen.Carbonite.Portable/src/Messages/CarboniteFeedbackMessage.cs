/*
 * Message wrapping one feedback text, set in the constructor and replaceable through its setter.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class CarboniteFeedbackMessage
	{
        public CarboniteFeedbackMessage(string message)
        {
	        Message = message;	
        }

        public string Message { get; set; }
	}
}
