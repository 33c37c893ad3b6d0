using System;
using System.Runtime.Serialization;

namespace CalveTor.Potassium.Data.Diagnostic
{
    /// <summary>
    /// Provides a data contract, base class for all diagnostic entries
    /// </summary>
    [DataContract]
    public class Entry
    {                
        /// <summary>
        /// Gets or sets the Id for the entry
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the context for the entry
        /// </summary>
        [DataMember]
        public string Context { get; set; }

        /// <summary>
        /// Gets or sets the time stamp for the entry
        /// </summary>
        [DataMember]
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// This field should just be set by classes that are inheriting from Entry
        /// </summary>
        [DataMember]
        protected EntryType EntryType { get; set; }

        /// <summary>
        /// Gets or sets the annotations for the entry
        /// </summary>
        [DataMember]
        public Annotation[] Annotations { get; set; }
    }
}
