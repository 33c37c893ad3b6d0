namespace Syretia.Samarium.Messaging.Messages
{
    /// <summary>
    /// The address of the point assistance would be sent to.
    /// </summary>
    public class UpdateAssistLocationAddressLabelMessage
    {
        public UpdateAssistLocationAddressLabelMessage(string address)
        {
            Address = address;
        }

        public string Address { get; }
    }
}
