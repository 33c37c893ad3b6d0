using System.Runtime.Serialization;

namespace CalveTor.Potassium.Data
{
    /// <summary>
    /// Enumerates the type of mobile application.
    /// </summary>
    [DataContract]
    public enum MobileApplicationEnum
    {
        /// <summary>
        /// Default.
        /// </summary>
        [EnumMember]
        NotSet = 0,

        /// <summary>
        /// The stock mobile application.
        /// </summary>
        [EnumMember]
        SyretiaStockApp,

        /// <summary>
        /// The road mobile application.
        /// </summary>
        [EnumMember]
        SyretiaRoadApp,

        /// <summary>
        /// The fleet mobile application.
        /// </summary>
        [EnumMember]
        SyretiaFleetApp
    }
}
