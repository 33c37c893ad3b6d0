namespace CalveTor.Nitrogen.Common.Contracts.Messages
{
    /// <summary>
    /// Sent when a service refused the access token.
    /// </summary>
    public class InvalidAccessTokenMessage
    {
        public InvalidAccessTokenMessage(InvalidAccessTokenSource source)
        {
            Source = source;
        }

        public InvalidAccessTokenSource Source { get; private set; }
    }
}
