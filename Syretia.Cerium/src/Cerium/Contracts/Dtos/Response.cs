namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// The outcome of a call to Cerium; UiMessage carries the text to show when it failed.
    /// </summary>
    public class Response
    {
        public bool IsSuccessful { get; set; }

        public string UiMessage { get; set; }
    }
}
