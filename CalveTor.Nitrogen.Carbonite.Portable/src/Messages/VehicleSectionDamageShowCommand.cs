/*
 * Command wrapping one section view model, fixed at construction because the property has only a
 * getter.
 */
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;

namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class VehicleSectionDamageShowCommand
	{
		public VehicleDamageSectionViewModel ViewModel { get; }

		public VehicleSectionDamageShowCommand(VehicleDamageSectionViewModel sectionViewModel)
		{
			ViewModel = sectionViewModel;
		}
	}
}
