using System.Runtime.Serialization;

namespace CalveTor.Potassium.Data.Diagnostic
{
    /// <summary>
    /// Provides a log message for a metric
    /// </summary>
    [DataContract]
    public class MetricEntry : Entry
    {
        /// <summary>
        /// Constructs a Log message for a metric
        /// </summary>
        public MetricEntry()
        {
            // Must be set here as in LogEntry; Metric is 1, so an unset value of zero would not
            // match any member.
            EntryType = EntryType.Metric;
        }

        /// <summary>
        /// Gets or sets the metricName property
        /// </summary>
        [DataMember]
        public string MetricName { get; set; }

        /// <summary>
        /// Gets or sets the value
        ///  </summary>
        [DataMember]
        public string Value { get; set; }
    }
}
