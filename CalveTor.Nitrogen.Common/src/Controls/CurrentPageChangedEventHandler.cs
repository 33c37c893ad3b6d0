namespace CalveTor.Nitrogen.Common.Controls
{
    /// <summary>
    /// Occurs when the current page changed.
    /// </summary>
    public delegate void CurrentPageChangedEventHandler();
}
