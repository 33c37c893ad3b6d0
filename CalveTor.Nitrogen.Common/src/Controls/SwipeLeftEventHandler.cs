namespace CalveTor.Nitrogen.Common.Controls
{
    /// <summary>
    /// Occurs when a left swipe gesture is detected.
    /// </summary>
    public delegate void SwipeLeftEventHandler();
}
