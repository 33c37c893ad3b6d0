using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace CalveTor.Nitrogen.Common.Contracts.Messages
{
    /// <summary>
    /// Asks the current page to show an alert.
    /// </summary>
    public class DisplayAlertMessage
    {
        public DisplayAlertMessage(DisplayAlertData data)
        {
            Data = data;
        }

        public DisplayAlertData Data { get; private set; }
    }
}
