/*
 * A Guid id plus state and type strings for a persistable object.
 */
using System;

namespace CalveTor.Nitrogen.Common
{
	public interface IPersistable
	{
		Guid Id { get; }

		string State { get; }

		string Type { get; }
	}
}
