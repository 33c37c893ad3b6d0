/*
 * Base of the empty sealed case service definitions; holds an id, a description and whether it
 * applies to a service vehicle.
 */
using System;
using CalveTor.Neon.Common.Enums;

namespace CalveTor.Neon.Common.Messages.Dtos
{
	/// <summary>
	/// Service type
	/// </summary>
	public class ServiceDefinition
	{
		public ServiceDefinition() { }

		public Guid Id { get; set; }
		public string Description { get; set; }
		
		public bool AppliesToServiceVehicle { get; set; }
	}
}
