/*
 * Holds the list of workflow sources that make up a Carbon configuration.
 */
using System.Collections.Generic;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;

namespace CalveTor.Nitrogen.Carbonite.Portable.Dtos
{
	public class CarbonConfiguration
	{
		public List<WorkflowSource> WorkflowSources { get; set; }
	}
}
