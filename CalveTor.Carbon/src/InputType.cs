namespace CalveTor.Carbon
{
    /// <summary>
    /// Enum of input types
    /// </summary>
    public enum InputType
    {
        /// <summary>
        /// Default is zero and applies when nothing is set.
        /// </summary>
        Default,
        Email,
        Numeric,
        Phone,
        Url,
        Password
    }
}
