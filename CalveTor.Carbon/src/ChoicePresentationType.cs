/*
 * Selects between drop-down and multiple-checkbox presentation, numbered 0 and 1.
 */
namespace CalveTor.Carbon
{
    public enum ChoicePresentationType
    {
        DropDown = 0,
        
        MultipleCheckboxes = 1
    }
}
