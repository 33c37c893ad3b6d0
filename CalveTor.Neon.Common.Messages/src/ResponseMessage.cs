/*
 * Data-contract envelope pairing a context string with an untyped result object.
 */
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Messages
{
	[DataContract]
	public sealed class ResponseMessage
	{
		#region Properties

		[DataMember]
		public string Context { get; set; }
		
		[DataMember]
		public object Result { get; set; }

		#endregion
	}
}
