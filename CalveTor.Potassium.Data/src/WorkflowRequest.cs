using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CalveTor.Potassium.Data
{
    /// <summary>
    /// Obsolete with error set; DataItems and DataViewItemNames may be null when deserialized,
    /// since nothing here initialises them.
    /// </summary>
    [DataContract]
    [KnownType(typeof(WorkflowRequest))]
    [System.Obsolete("Sodium is dead. Get over it and remove it", true)]
    public class WorkflowRequest
    {
        [DataMember]
        public System.Guid SodiumDomainId { get; set; }                                                             // Guid of associated domain
        [DataMember]
        public string WorkflowInitiationName { get; set; }                                                          // String name of workflow
        [DataMember]
        public string DataViewReferencerName { get; set; }                                                          // String of View name
        [DataMember]
        public ICollection<InitiationDataItem> DataItems { get; set; }                                              // List of data items
        [DataMember]
        public ICollection<string> DataViewItemNames { get; set; }                                                  // List of data view item names
    }
}
