/*
 * Converts an InputType into the Xamarin.Forms Keyboard for an entry field with one switch, in
 * which only Email, Numeric, Phone and Url get a keyboard other than the default one.
 */
using CalveTor.Carbon;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.ExtensionMethods
{
    public static class InputTypeExtension
    {
        /// <summary>
        /// Text, None and any unmapped value all fall back to the default keyboard.
        /// </summary>
        public static Keyboard ToKeyboardType(this InputType inputType)
        {
            switch (inputType)
            {
                case InputType.Email:
                    return Keyboard.Email;
                case InputType.Numeric:
                    return Keyboard.Numeric;
                // The names differ here: Phone maps to Keyboard.Telephone, since Xamarin.Forms has
                // no Keyboard.Phone.
                case InputType.Phone:
                    return Keyboard.Telephone;
                case InputType.Url:
                    return Keyboard.Url;
                case InputType.Default:
                    return Keyboard.Default;
                default:
                    return Keyboard.Default;
            }
        }
    }
}
