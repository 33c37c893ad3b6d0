/*
 * Holds a key and value for a log annotation and, within this assembly only, turns them into a
 * Potassium Annotation built from the fields' current values.
 */
using CalveTor.Potassium.Data;
using Annotation = CalveTor.Potassium.Data.Annotation;

namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
    public class LoggerAnnotation
    {
        public string Key;
        public string Value;

        public LoggerAnnotation(string key, string value)
        {
            Key = key;
            Value = value;
        }

        internal Annotation GetPotassiumAnnotation()
        {
            return new Annotation(Key, Value);
        }
    }
}
