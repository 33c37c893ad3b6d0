using System.Collections.Generic;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common;

namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	/// <summary>
	/// Holds each loaded workflow source with a flag, in a list that starts empty.
	/// </summary>
	public class WorkflowModelsLoadedEvent
	{
		/// <summary>
		/// The loaded workflow models, each combined with a flag.
		/// </summary>
		/// <value>The loaded workflow models.</value>
		public List<KeyValueCombo<WorkflowSource, bool>> WorkflowModelsLoaded { get; private set; }

		public WorkflowModelsLoadedEvent()
		{
			// The setter is private, so this same list is the one receivers fill and read.
			WorkflowModelsLoaded = new List<KeyValueCombo<WorkflowSource, bool>>();
		}
	}
}
