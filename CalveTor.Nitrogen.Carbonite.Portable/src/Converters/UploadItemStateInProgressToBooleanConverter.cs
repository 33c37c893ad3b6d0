/*
 * One-way binding converter that yields true only when an UploadItemState value is InProgress, for
 * example to show a busy indicator.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace CalveTor.Nitrogen.Carbonite.Portable.Converters
{
    public class UploadItemStateInProgressToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(bool) && value is UploadItemState)
            {
                var state = (UploadItemState)value;
                return state == UploadItemState.InProgress;
            }
            // A non-bool target type, null, or a value of another type all give false rather than
            // null.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The reverse direction is unsupported, so bindings that use this converter must not
            // write back.
            throw new NotSupportedException();
        }
    }
}
