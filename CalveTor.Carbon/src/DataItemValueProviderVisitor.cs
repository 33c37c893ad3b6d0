/*
 * Reads one DataInstance's Value and returns it in the form that fits the visited data item type.
 * That is either the raw typed value or, by default, a string. Most overloads cast Value to the
 * type expected for their item kind, so a value of another type throws InvalidCastException. Null
 * is handled per overload: some return null, and the list case returns an empty string. With
 * normalize set, the boolean, ternary and free-string results also pass through ToNormalized.
 */
namespace CalveTor.Carbon
{
    #region Using

    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using CalveTor.Aluminum.Messaging.Messages;

    using CalveTor.Beryllium.Text;

    using CalveTor.Carbon.Data;

    #endregion

    public class DataItemValueProviderVisitor : CarbonVisitor<object>
    {
        #region Private Members

        private readonly DataInstance _dataInstance;
        /// <summary>
        /// Defaults to true; false returns values in their stored type.
        /// </summary>
        private readonly bool _convertToString;
        /// <summary>
        /// Applied only in the boolean, ternary and free-string overloads.
        /// </summary>
        private readonly bool _normalize;

        #endregion

        #region Constructors

        public DataItemValueProviderVisitor(DataInstance dataInstance, bool convertToString = true, bool normalize = false)
        {
            _dataInstance = dataInstance;
            _convertToString = convertToString;
            _normalize = normalize;
        }

        #endregion

        #region Visitor

        public override object Visit(BooleanDataItem carbonObject)
        {
            // The as cast turns a non-boolean value into null instead of throwing.
            var value = _dataInstance.Value as bool?;

            if (!_convertToString)
            {
                return value;
            }

            // For example, true gives "True" before any normalizing.
            return _normalize ? value?.ToString().ToNormalized() : value?.ToString();
        }

        public override object Visit(TernaryDataItem carbonObject)
        {
            if (_dataInstance.Value == null)
            {
                return null;
            }

            // StoreStringValues decides whether Value must be a string or an int; the other type
            // throws on the cast.
            if (carbonObject.StoreStringValues)
            {
                return _convertToString ? _normalize ? ((String)_dataInstance.Value).ToNormalized() : (String)_dataInstance.Value : _dataInstance.Value;
            }
            else
            {
                var value = (int)_dataInstance.Value;
                // For example, a stored 2 gives "2".
                return _convertToString ? _normalize ? value.ToString().ToNormalized() : value.ToString() : (object)value;
            }
        }

        public override object Visit(ChoiceDataItem carbonObject)
        {
            if (_dataInstance.Value == null)
            {
                return null;
            }

            // A differently typed value throws here, even before the string conversion.
            var value = (System.Collections.Generic.KeyValuePair<String, String>)_dataInstance.Value;

            // For example, key "A" and value "Alpha" give "A|Alpha".
            return _convertToString
                       ? $"{value.Key}|{value.Value}"
                       : (object)value;
        }

        public override object Visit(FreeStringDataItem carbonObject)
        {
            if (!_convertToString)
            {
                return _dataInstance.Value;
            }
            else
            {
                // Throws for a non-string value; a null value stays null.
                var str = (string) _dataInstance.Value;

                if (_normalize)
                {
                    str = str.ToNormalized();
                }
                return str;
            }
        }

        public override object Visit(GuidDataItem carbonObject)
        {
            if (_dataInstance.Value == null)
            {
                return null;
            }

            // A value that is neither a string nor a Guid falls through and returns Guid.Empty.
            var guidValue = Guid.Empty;
            if (_dataInstance.Value is String)
            {
                if (!Guid.TryParse((String)_dataInstance.Value, out guidValue))
                {
                    // The message reads Data.Name, so Data must be set.
                    throw new Exception($"Unable to cast {_dataInstance.Value} to a Guid for {_dataInstance.Data.Name}");
                }
            }
            else if (_dataInstance.Value is Guid)
            {
                guidValue = (Guid)_dataInstance.Value;
            }

            // The D format is 32 lowercase hex digits in hyphen-separated groups.
            return _convertToString
                       ? guidValue.ToString("D")
                       : (object)guidValue;
        }

        public override object Visit(DateTimeDataItem carbonObject)
        {
            if (_dataInstance.Value == null)
            {
                return null;
            }

            // A boxed DateTime unboxes to DateTime? here; any other type throws.
            var dateTimeValue = (DateTime?)_dataInstance.Value;

            return _convertToString
                       ? dateTimeValue.Value.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss.fff zzz")
                       : (object)dateTimeValue;
        }

        public override object Visit(ImageDataItem carbonObject)
        {
            return _convertToString
                       ? (string)_dataInstance.Value
                       : _dataInstance.Value;
        }

        public override object Visit(ListDataItem carbonObject)
        {
            // The cast happens before the null check, so null passes through but any other type
            // throws.
            var messageDictionary = (DictionaryMessage)_dataInstance.Value;

            if (!_convertToString)
            {
                return messageDictionary;
            }

            if (messageDictionary == null)
            {
                // In string mode a missing list gives an empty string, not null.
                return string.Empty;
            }

            var builder = new StringBuilder();
            foreach (var key in messageDictionary.Keys)
            {
                // Each entry becomes a line "  key:  value" formatted with the invariant culture.
                builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0}:  {1}", key, messageDictionary[key]));
            }

            return builder.ToString();
        }

        public override object Visit(SelectionDataItem carbonObject)
        {
            if (!_convertToString)
            {
                return _dataInstance.Value;
            }

            // Only the key is returned; null stays null, and a value of another type throws.
            var value = (System.Collections.Generic.KeyValuePair<String, String>?)_dataInstance.Value;

            return value?.Key;
        }

        public override object Visit(StockIdDataItem carbonObject)
        {
            return _convertToString
                       ? (string)_dataInstance.Value
                       : _dataInstance.Value;
        }

        public override object Visit(StockTakeDataItem carbonObject)
        {
            if (_convertToString)
            {
                var stockTakeData = (StockTakeData)_dataInstance.Value;

                if (stockTakeData == null)
                {
                    return null;
                }

                var builder = new StringBuilder();

                builder.AppendLine("Stock Take:");
                // The dates use the current culture's format, and a missing date leaves the label
                // empty.
                builder.AppendLine(" Started: " + (stockTakeData.DateStarted.HasValue ? stockTakeData.DateStarted.Value.ToString() : string.Empty));
                builder.AppendLine(" Ended: " + (stockTakeData.DateEnded.HasValue ? stockTakeData.DateEnded.Value.ToString() : string.Empty));
                builder.AppendLine($" Count: {stockTakeData.StockTakeItems.Count}");

                // Items are joined with "\n" whatever the platform's newline is.
                var items =
                    string.Join("\n", stockTakeData.StockTakeItems.Select(s => s.ToString()));
                builder.AppendLine(" Items: " + items);

                return builder.ToString();
            }
            else
            {
                return _dataInstance.Value;
            }
        }

        public override object Visit(VehicleLicenseDiskDataItem carbonObject)
        {
            return _convertToString
                       ? (string)_dataInstance.Value
                       : _dataInstance.Value;
        }

        public override object Visit(VehicleDamageDataItem carbonObject)
        {
            // Cast before the null-conditional, so a value of another type throws in both modes.
            var vehicleDamageData = (VehicleDamageData)_dataInstance.Value;

            // A null value gives null when converting to a string, like the
            // vehicle identification case below.
            return _convertToString
                       ? vehicleDamageData?.ToString()
                       : (object)vehicleDamageData;
        }

        public override object Visit(VehicleIdentificationDataItem carbonObject)
        {
            var vehicleIdentificationData = (VehicleIdentificationData)_dataInstance.Value;

            if (_convertToString)
            {
                return vehicleIdentificationData?.ToString();
            }
            else
            {
                return vehicleIdentificationData;
            }
        }

        #endregion
    }
}
