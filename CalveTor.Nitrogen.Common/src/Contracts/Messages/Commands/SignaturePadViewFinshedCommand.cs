using System.IO;

namespace CalveTor.Nitrogen.Common.Contracts.Messages.Commands
{
    /// <summary>
    /// Sent when the signature pad closes: the drawn image on save, none when cancelled.
    /// </summary>
    public class SignaturePadViewFinshedCommand
    {
        public SignaturePadViewFinshedCommand(Stream imageStream, bool isCancelled)
        {
            ImageStream = imageStream;
            Cancelled = isCancelled;
        }

        public Stream ImageStream { get; private set; }

        public bool Cancelled { get; private set; }
    }
}
