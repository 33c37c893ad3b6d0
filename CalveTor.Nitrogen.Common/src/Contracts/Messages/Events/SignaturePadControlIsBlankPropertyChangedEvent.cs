namespace CalveTor.Nitrogen.Common.Contracts.Messages.Events
{
    /// <summary>
    /// Sent when the signature pad becomes blank or holds a signature.
    /// </summary>
    public class SignaturePadControlIsBlankPropertyChangedEvent
    {
        public SignaturePadControlIsBlankPropertyChangedEvent(bool isBlank)
        {
            IsBlank = isBlank;
        }

        public bool IsBlank { get; private set; }
    }
}
