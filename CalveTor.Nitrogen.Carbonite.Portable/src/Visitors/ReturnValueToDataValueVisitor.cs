/*
 * Converts a raw returned value, typically a string or an already typed object, into the typed
 * value stored for each return-value kind. The caller chooses the conversion by visiting the
 * return-value object, and a null result means there is no usable value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Carbon;
using CalveTor.Carbon.Data;

namespace CalveTor.Nitrogen.Carbonite.Portable.Visitors
{
    public class ReturnValueToDataValueVisitor : CarbonVisitor<object>
    {
        private readonly object _returnedValue;

        public ReturnValueToDataValueVisitor(object returnedValue)
        {
            _returnedValue = returnedValue;
        }

        public override object Visit(BooleanReturnValue carbonObject)
        {
            if (_returnedValue == null) { return null; }
            if (_returnedValue is bool) { return (bool)_returnedValue; }
            var str = _returnedValue as string;
            // Example: "True" gives true, while an empty string or a non-string such as int 1
            // gives false; text like "yes" makes bool.Parse throw.
            return !string.IsNullOrEmpty(str) && bool.Parse(str);
        }

        public override object Visit(ChoiceReturnValue carbonObject)
        {
            if (_returnedValue == null) { return null; }
            if (_returnedValue is KeyValuePair<string, string>) { return (KeyValuePair<string, string>)_returnedValue; }
            var choiceValue = _returnedValue as string;
            if (choiceValue != null)
            {
                // Example: "red" matches a choice whose Value is "Red" and whose Key is 3, giving
                // the pair ("3", "Red"); no match yields null.
                var choice = carbonObject.Value.Choices.FirstOrDefault(c => string.Compare(c.Value, choiceValue, StringComparison.OrdinalIgnoreCase) == 0);
                if (choice != null)
                {
                    return new KeyValuePair<string, string>(choice.Key.ToString(), choice.Value);
                }
            }
            return null;
        }

        public override object Visit(FreeStringReturnValue carbonObject)
        {
            return _returnedValue as string;
        }

        public override object Visit(ListReturnValue carbonObject)
        {
            if(_returnedValue == null) { return null; }
            var str = _returnedValue as string;
            // Strings containing "_messageItems" are treated as serialised DictionaryMessage JSON;
            // any other value passes through unchanged.
            return str != null && str.Contains("_messageItems")
                ? Deserialize<DictionaryMessage>(str)
                : _returnedValue;
        }

        public override object Visit(SelectionReturnValue carbonObject)
        {
            var str = _returnedValue as string;
            if (_returnedValue is int) { str = ((int)_returnedValue).ToString(); }
            // An int 5 becomes ("5", ""); values that are neither string nor int, including an
            // existing pair, give null.
            return str == null ? null : new KeyValuePair<string, string>(str, string.Empty);
        }

        public override object Visit(VehicleDamageReturnValue carbonObject)
        {
            if (_returnedValue is VehicleDamageData) { return _returnedValue; }
            var s = _returnedValue as string;
            // Strings are parsed as JSON; any other value, including null, is returned as is.
            return s != null ? Deserialize<VehicleDamageData>(s) : _returnedValue;
        }
        
        public override object Visit(GuidReturnValue carbonObject)
        {
            if (_returnedValue == null) { return null; }
            if (_returnedValue is Guid) { return (Guid)_returnedValue; }
            var str = _returnedValue as string;
            if (string.IsNullOrEmpty(str)) { return null; }
            // Non-empty text that is not a valid Guid makes Guid.Parse throw a FormatException.
            return Guid.Parse(str);
        }

        private T Deserialize<T>(string item)
        {
            return  JsonConvert.DeserializeObject<T>(item);
        }
    }
}
