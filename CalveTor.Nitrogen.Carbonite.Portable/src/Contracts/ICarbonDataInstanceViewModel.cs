/*
 * Contract for a view model that exposes a settable workflow DataInstance.
 */
using CalveTor.Carbon;

namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
	public interface ICarbonDataInstanceViewModel
	{
		DataInstance WorkflowDataInstance { get; set; }
	}
}
