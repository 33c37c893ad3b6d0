namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for the application to be updated from its store page.
    /// </summary>
    public class UpdateApplicationVersionCommand
    {
        public UpdateApplicationVersionCommand(string storeUrl)
        {
            StoreUrl = storeUrl;
        }

        public string StoreUrl { get; private set; }
    }
}
