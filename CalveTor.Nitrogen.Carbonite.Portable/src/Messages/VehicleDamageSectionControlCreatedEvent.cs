/*
 * Event pairing a Guid and a VehicleDamageSection with a section view model; Id and Section are
 * fixed at construction while ViewModel stays settable.
 */
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using System;

namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class VehicleDamageSectionControlCreatedEvent
	{
		public Guid Id { get; }

		public VehicleDamageSection Section { get; }

		public VehicleDamageSectionViewModel ViewModel { get; set; }

		public VehicleDamageSectionControlCreatedEvent(Guid id, VehicleDamageSection section, VehicleDamageSectionViewModel viewModel)
		{
			Id = id;
			Section = section;
			ViewModel = viewModel;
		}
	}
}
