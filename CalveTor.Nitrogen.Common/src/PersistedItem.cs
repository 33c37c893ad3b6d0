/*
 * Maps one stored item to a SQLite row keyed by the item's Id, holding some of its fields as
 * columns beside its full JSON.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace CalveTor.Nitrogen.Common
{
	/// <summary>
	/// One row of a PersistedCollection: the item's key fields and its serialized text.
	/// </summary>
	[Table("PersistedItem")]
	public class PersistedItem
	{
		/// <summary>
		/// SQLite needs a parameterless constructor to build rows when reading.
		/// </summary>
		public PersistedItem()
		{
		}

		public PersistedItem(IPersistable item, JsonSerializerSettings jsonSerializerSettings)
		{
			Update(item, jsonSerializerSettings);
		}

		[PrimaryKey]
		public Guid Id { get; set; }

		public string State { get; set; }

		public string Type { get; set; }

		public string AdditionalIdentifier { get; set; }

		public DateTime DatePersisted { get; set; }

		public string SerializedItem { get; set; }

		/// <summary>
		/// Refreshes every column but AdditionalIdentifier from the item and stamps the UTC time;
		/// SerializedItem carries whatever type names the given settings write.
		/// </summary>
		public void Update(IPersistable item, JsonSerializerSettings jsonSerializerSettings)
		{
			Id = item.Id;
			State = item.State;
			Type = item.Type;
			DatePersisted = DateTime.UtcNow;
			SerializedItem = JsonConvert.SerializeObject(item, jsonSerializerSettings);
		}
	}
}
