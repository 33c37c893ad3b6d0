namespace CalveTor.Nitrogen.Camera.Messages
{
    /// <summary>
    /// The message may be null or empty, because FeedbackHelper passes it on unchecked.
    /// </summary>
    public class GiveFeedbackMessage
    {
        #region accessors
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        #endregion
    }
}
