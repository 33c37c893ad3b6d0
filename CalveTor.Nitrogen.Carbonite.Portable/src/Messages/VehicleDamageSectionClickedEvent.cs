/*
 * Event carrying one section view model, assigned in the constructor and replaceable later through
 * its public setter.
 */
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;

namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class VehicleDamageSectionClickedEvent
	{
		public VehicleDamageSectionViewModel ViewModel { get; set; }

		public VehicleDamageSectionClickedEvent(VehicleDamageSectionViewModel viewModel)
		{
			ViewModel = viewModel;
		}
	}
}
