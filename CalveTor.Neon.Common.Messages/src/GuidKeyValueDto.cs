/*
 * A plain id and name pair with no serialization attributes.
 */
using System;

namespace CalveTor.Neon.Common.Messages
{
	public sealed class GuidKeyValueDto
	{
		#region Properties

		public Guid Id { get; set; }
		public string Name { get; set; }

		#endregion
	}
}
