using Xamarin.Forms;

namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for a page to be shown as a modal.
    /// </summary>
    public class DisplayModalViewCommand
    {
        public DisplayModalViewCommand(Page page)
        {
            Page = page;
        }

        public Page Page { get; private set; }
    }
}
