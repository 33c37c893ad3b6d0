using System.Runtime.Serialization;

namespace CalveTor.Potassium.Data
{
    /// <summary>
    /// Enumerates the type of data items we pass into a version of DataItem
    /// </summary>
	[DataContract]
	public enum DataItemType
	{
	    /// <summary>
	    /// Guid Data Item
	    /// </summary>
		[EnumMember]
		GuidDataItem = 1,

	    /// <summary>
	    /// Textual Data Item
	    /// </summary>
		[EnumMember]
		TextDataItem = 2
	}
}
