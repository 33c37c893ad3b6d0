using System.Runtime.Serialization;

namespace CalveTor.Potassium.Data
{
    /// <summary>
    /// A view item 
    /// </summary>
    [DataContract]
	[KnownType(typeof(ViewItem))]
	public class ViewItem
	{
        /// <summary>
        /// Name
        /// </summary>
		[DataMember]
		public string Name { get; set; }

        /// <summary>
        /// Value 
        /// </summary>
		[DataMember]
		public object Value { get; set; }
	}
}
