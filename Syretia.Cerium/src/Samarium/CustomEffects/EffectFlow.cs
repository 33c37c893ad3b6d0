namespace Syretia.Samarium.CustomEffects
{
    /// <summary>
    /// Default is last, so default(EffectFlow) is Vertical, not Default.
    /// </summary>
    public enum EffectFlow
    {
        /// <summary>
        /// The vertical
        /// </summary>
        Vertical,
        /// <summary>
        /// The horizontal
        /// </summary>
        Horizontal,
        /// <summary>
        /// The default
        /// </summary>
        Default
    }
}
