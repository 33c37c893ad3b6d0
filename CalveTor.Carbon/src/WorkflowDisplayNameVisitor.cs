/*
 * Works out a workflow instance's display name. It finds the first workflow upload presentation in
 * the model whose workflow name matches the instance's initiation workflow, and falls back to that
 * workflow name if there is none. For a match, it evaluates the presentation's display text value
 * provider against the instance and stringifies the result. Without a provider, it uses the
 * presentation's workflow name.
 */
using System.Linq;
using CalveTor.Beryllium.ArgumentValidation;

namespace CalveTor.Carbon
{
	public static partial class WorkflowInstanceExtensions
	{
		/// <summary>
		/// Visitor that builds the display name of a workflow instance.
		/// </summary>
		private class WorkflowDisplayNameVisitor : CarbonVisitor<string>
		{
			private readonly WorkflowInstance _instance;

			public WorkflowDisplayNameVisitor(WorkflowInstance instance)
			{
				_instance = instance;
			}

			public override string Visit(CarbonModel carbonObject)
			{
			    var validObject = Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull().ArgumentValue;

                // The search spans every presentation in order, so with duplicate workflow names
                // the first match wins.
                var output = validObject.Presentations.SelectMany(p => p.WorkflowUploadPresentations)
									.FirstOrDefault(w => w.Workflow.Name == _instance.InitiationWorkflow.Name);

				if (output == null)
				{
					// This should *not* happen, however, we need to return something.
					return _instance.InitiationWorkflow.Name;
				}

				return output.Accept(this);
			}

			public override string Visit(WorkflowUploadPresentation carbonObject)
			{
                var validObject = Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull().ArgumentValue;

                // ToString on the provider's result throws if that result is null.
                if (validObject.DisplayTextValueProvider != null)
                    return validObject.DisplayTextValueProvider.Accept(new ValueProviderVisitor(_instance, false)).ToString();
                
                // ReSharper disable once TailRecursiveCall
                return validObject.Workflow.Name;
            }
        }
	}
}
