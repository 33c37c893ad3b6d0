namespace CalveTor.Nitrogen.Common.Diagnostic
{
    /// <summary>
    /// Standard annotations for the Logger, which allow all client code to use common annotation keys.
    /// </summary>
    public static class LoggerAnnonations
    {
        /// <summary>
        /// Key for the name of the component writing a log entry.
        /// </summary>
        public const string Component = "component";

        /// <summary>
        /// Key marking entries where a poor network connection is suspected.
        /// </summary>
        public const string HasBadConnectionSuspected = "has-bad-connection-suspected";
    }
}
