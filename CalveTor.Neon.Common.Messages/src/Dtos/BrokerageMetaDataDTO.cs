/*
 * Data-contract metadata attached to a brokered offer. It lives in the namespace spelled Calvetor,
 * which C# treats as distinct from CalveTor, so callers need a separate using. Distance travels as
 * a string while the ETA is an int.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calvetor.Neon.Common.Messages.Dtos
{
	[DataContract]
	public sealed class BrokerageMetaDataDTO
	{
		#region Properties

		[DataMember]
		public string ClientName { get; set; }

		[DataMember]
		public string ClientLogoUrl { get; set; }

		[DataMember]
		public string RoadDistanceInKilometer { get; set; }

		[DataMember]
		public int EtaInMinutes { get; set; }

		[DataMember]
		public string ServiceProviderLiaisonName { get; set; }

		/// <summary>
		/// Both ad hoc dictionaries are independent and may be null; nothing here creates them.
		/// </summary>
		[DataMember]
		public Dictionary<string, string> AdhocFieldsOffer { get; set; }

		[DataMember]
		public Dictionary<string, string> AdhocFieldsOfferAccepted { get; set; }

		[DataMember]
		public string ExternalOriginTypeID { get; set; }

		[DataMember]
		public string ExternalOriginTypeName { get; set; }

		#endregion
	}
}
