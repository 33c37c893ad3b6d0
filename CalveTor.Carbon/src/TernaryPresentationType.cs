namespace CalveTor.Carbon
{
    /// <summary>
    /// The presentation type
    /// </summary>
    public enum TernaryPresentationType
    {
        /// <summary>
        /// Options will be shown as buttons
        /// </summary>
        Buttons,
        /// <summary>
        /// Options will be shown as a single checkbox
        /// </summary>
        SingleCheckbox,
        /// <summary>
        /// Options will be shown as multiple checkboxes
        /// </summary>
        MultipleCheckboxes,
        /// <summary>
        /// Options will be shown as a dropdown
        /// </summary>
        DropDown,
        /// <summary>
        /// Options will be shown as a slider
        /// </summary>
        Slider
    }
}
