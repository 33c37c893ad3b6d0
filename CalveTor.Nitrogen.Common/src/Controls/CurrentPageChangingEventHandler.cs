namespace CalveTor.Nitrogen.Common.Controls
{
    /// <summary>
    /// Occurs before the current page changes.
    /// </summary>
    public delegate void CurrentPageChangingEventHandler();
}
