namespace CalveTor.Carbon.Messages
{
    /// <summary>
    /// Identifies any contexts used in distributed processing
    /// </summary>
    public static class ContextNames
    {
        /// <summary>
        /// Used as a shared name across processes, so the value must stay stable.
        /// </summary>
        public const string CarbonUpload = "CarbonUpload";
    }
}
