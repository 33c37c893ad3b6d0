using System.Runtime.Serialization;

namespace CalveTor.Potassium.Data
{
    /// <summary>
    /// Enumerates the type of a log message
    /// </summary>
    [DataContract]
    public enum LogType
    {
        /// <summary>
        /// Problem that doesn't impact overall system
        /// </summary>
        [EnumMember]
        Warning = 1,

        /// <summary>
        /// Informational log
        /// </summary>
        [EnumMember]
        Information,

        /// <summary>
        /// Error log
        /// </summary>
        [EnumMember]
        Error,

        /// <summary>
        /// Exception log
        /// </summary>
        [EnumMember]
        Exception,
    }
}
