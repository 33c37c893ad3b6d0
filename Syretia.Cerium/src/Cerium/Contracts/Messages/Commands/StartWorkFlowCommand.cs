/*
 * Pairs a startable workflow with the input parameters it begins with. The constructor keeps both
 * references exactly as given, so the same dictionary instance reaches the handler, and nothing
 * checks for null.
 */
using System.Collections.Generic;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;

namespace Syretia.Cerium.Contracts.Messages.Commands
{
    /// <summary>
    /// Starts a workflow directly, with the given input parameters.
    /// </summary>
    public class StartWorkFlowCommand
    {
        public StartWorkFlowCommand(StartableWorkflowViewModel startableWorkflowModel, Dictionary<string, object> inputParameters)
        {
            StartableWorkflowModel = startableWorkflowModel;
            InputParameters = inputParameters;
        }

        public StartableWorkflowViewModel StartableWorkflowModel { get; }

        public Dictionary<string, object> InputParameters { get; }
    }
}
