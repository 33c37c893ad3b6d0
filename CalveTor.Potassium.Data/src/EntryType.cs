using System.Runtime.Serialization;

namespace CalveTor.Potassium.Data
{
    /// <summary>
    /// Enumerates the types of diagnostic entries
    /// </summary>
    [DataContract]
    public enum EntryType
    {
        /// <summary>
        /// Metric
        /// </summary>
        [EnumMember]
        Metric = 1,

        /// <summary>
        /// Typed log message
        /// </summary>
        [EnumMember]
        Log,
    }
}
