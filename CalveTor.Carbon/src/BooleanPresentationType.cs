/*
 * Lists four ways of presenting a boolean value, numbered 0 to 3.
 */
namespace CalveTor.Carbon
{
    public enum BooleanPresentationType
    {
        Switch = 0,

        Checkbox = 1,

        Buttons = 2,

        MultipleCheckboxes = 3
    }
}
