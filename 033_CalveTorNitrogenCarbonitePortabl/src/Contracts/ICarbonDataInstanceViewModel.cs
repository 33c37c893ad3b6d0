using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Models.WorkflowSupport;
using CalveTor.Nitrogen.Carbonite.Portable.Models.WorkflowSupport.Behaviors;

namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
	/// <summary>
	/// Implemented by view models that hold the data instance of the workflow being captured.
	/// </summary>
	public interface ICarbonDataInstanceViewModel
	{
		DataInstance WorkflowDataInstance { get; set; }
	}
}
