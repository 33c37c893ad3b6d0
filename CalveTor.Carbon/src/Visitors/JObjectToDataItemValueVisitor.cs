/*
 * Converts one JSON object into a data item value by visiting the item's type. Each visitor
 * instance is bound to the object passed to its constructor. Choice and selection items both read
 * the object's "Key" and "Value" properties into a string pair.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace CalveTor.Carbon.Visitors
{
    public class JObjectToDataItemValueVisitor : CarbonVisitor<object>
    {
        private readonly JObject _jObject;

        public JObjectToDataItemValueVisitor(JObject jObject)
        {
            _jObject = jObject;
        }

        public override object Visit(ChoiceDataItem carbonObject)
        {
            var key = _jObject["Key"].Value<string>();
            var value = _jObject["Value"].Value<string>();

            // The pair has the same shape as the Selected values in VehicleIdentificationData.
            return new KeyValuePair<string, string>(key, value);
        }

        public override object Visit(SelectionDataItem carbonObject)
        {
            var key = _jObject["Key"].Value<string>();
            var value = _jObject["Value"].Value<string>();

            return new KeyValuePair<string, string>(key, value);
        }

        public override object Visit(VehicleDamageDataItem carbonObject)
        {
            // Adds no behaviour of its own; the result is whatever CarbonVisitor<object> returns
            // for this item type.
            return base.Visit(carbonObject);
        }
    }
}
