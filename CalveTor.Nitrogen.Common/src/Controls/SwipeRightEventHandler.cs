namespace CalveTor.Nitrogen.Common.Controls
{
    /// <summary>
    /// Occurs when a right swipe gesture is detected.
    /// </summary>
    public delegate void SwipeRightEventHandler();
}
