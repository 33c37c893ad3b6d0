using System.Runtime.Serialization;
using CalveTor.Potassium.Data;

namespace CalveTor.Potassium.Data.Diagnostic
{
    /// <summary>
    /// Provides a data contract to capture a log message
    /// </summary>
    [DataContract]
    public class LogEntry : Entry
    {
        /// <summary>
        /// Constructs a Log message
        /// </summary>
        public LogEntry()
        {
            // EntryType is protected, so only subclasses set it; leaving it unset would send zero,
            // which no EntryType member uses.
            EntryType = EntryType.Log;
        }

        /// <summary>
        /// Gets or sets the type of log message
        /// </summary>
        [DataMember]
        public LogType LogType { get; set; }

        /// <summary>
        /// Gets or sets the message
        ///  </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets whether this entry should not expire
        /// </summary>
        [DataMember]
        public bool ShouldNotExpire { get; set; }
    }
}
