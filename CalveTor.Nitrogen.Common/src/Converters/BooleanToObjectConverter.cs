using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Converters
{
    /// <summary>
    /// Converts a bool to one of the objects given, i.e. either true or false will return either on object or another.
    /// </summary>
    /// <typeparam name="T">The type the converter will convert to.</typeparam>
    public class BooleanToObjectConverter<T> : IValueConverter
    {
        /// <summary>
        /// Gets or sets the object to return when a false is consumed.
        /// </summary>
        public T FalseObject
        {
            // If left unset, this is default(T), which is then returned for false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the object to return when a true is consumed.
        /// </summary>
        public T TrueObject
        {
            get;
            set;
        }

        /// <summary>
        /// Converts a boolean to one of two objects.
        /// </summary>
        /// <param name="value">The boolean value to convert.</param>
        /// <param name="targetType">The target type to convert to.</param>
        /// <param name="parameter">The paramater consumed with the boolean value.</param>
        /// <param name="culture">The culture in which the parameter is given.</param>
        /// <returns>An object representing either true or false depending on the value of the 'value' parameter.</returns>
        /// <seealso cref="Xamarin.Forms.IValueConverter.Convert"/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A direct cast is used, so a null or non-bool value throws instead of selecting
            // FalseObject.
            return (bool)value ? TrueObject : FalseObject;
        }

        /// <summary>
        /// Converts back to a bool based on the conversion object and parameter specified.
        /// </summary>
        /// <param name="value">The object value to convert from.</param>
        /// <param name="targetType">The target type to convert to.</param>
        /// <param name="parameter">The paramater consumed with converting back.</param>
        /// <param name="culture">The culture in which the parameter is given.</param>
        /// <returns>A boolean representing if the object passed is the same as the 'true' object in this converter.</returns>
        /// <seealso cref="Xamarin.Forms.IValueConverter.ConvertBack"/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only values equal to TrueObject convert back to true; anything else, FalseObject
            // included, gives false. A null value throws, and so does a value of another type.
            return ((T)value).Equals(TrueObject);
        }
    }
    
}
