using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using System.Collections.Generic;

namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	/// <summary>
	/// Message expressing the user's desire to begin a carbon 'workflow' from the 'My Workflows' page.
	/// </summary>
	public class StartWorkflowCommand
	{
        /// <summary>
        /// With this constructor InputParameters stays null, so handlers must allow for that.
        /// </summary>
        public StartWorkflowCommand(StartableWorkflowViewModel workflow)
        {
            WorkflowToStart = workflow;
        }

        /// <summary>
        /// The dictionary is stored as given, so later changes by the caller are seen by the
        /// handler.
        /// </summary>
        public StartWorkflowCommand(StartableWorkflowViewModel workflow, Dictionary<string,object> inputParameters) : this(workflow)
        {
	        InputParameters = inputParameters;
        }

        /// <summary>
        /// The sub-workflow to start.
        /// </summary>
		/// <value>The workflow to start.</value>
		public StartableWorkflowViewModel WorkflowToStart { get; set; }

		/// <summary>
		/// Inputs to the child sub-workflow.
		/// </summary>
		/// <value>The input parameters.</value>
		public Dictionary<string, object> InputParameters { get; set; }
	}
}
