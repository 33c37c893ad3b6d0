using System.Runtime.Serialization;

namespace CalveTor.Potassium.Data
{
    /// <summary>
    /// Obsolete with error set, so any reference fails to compile; kept only so the type name and
    /// contract stay defined.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InitiationDataItem))]
    [System.Obsolete("Sodium is dead. Get over it and remove it", true)]
    public class InitiationDataItem                                                                                     // Defines a single data item that is passed to Sodium in the data package. 
    {
        [DataMember]
        public string Name { get; set; }                                                                                // Name of DataItem
        /// <summary>
        /// Value is typed object, so the serializer must know the runtime type; ItemType records
        /// whether it holds a Guid or text.
        /// </summary>
        [DataMember]
        public object Value { get; set; }                                                                               // Value of DataItem. Type will want to be GUID or string
        [DataMember]
        public DataItemType ItemType { get; set; }
    }
}
