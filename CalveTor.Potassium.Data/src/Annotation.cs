using System.Runtime.Serialization;

namespace CalveTor.Potassium.Data
{
    /// <summary>
    /// Provides a representation of an 'Annotation,'
    /// which is an untyped pair of (key, value).
    /// </summary>
    [DataContract]
    public class Annotation : KeyWithValue<string, string>
    {
        /// <summary>
        /// Constructs an annotation
        /// </summary>
        /// <param name="key">Annotation key</param>
        /// <param name="value">Annotation value</param>
        public Annotation(string key, string value) : base(key, value) { }
    }
}
