using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Helpers;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    /// <summary>
    /// Base for the view models that each capture one workflow data item; subclasses store the
    /// captured value in WorkflowDataInstance.Value and then call AdvanceStepIfRequired.
    /// </summary>
    public class CarbonDataInstanceViewModel : NitrogenViewModelBase, ICarbonDataInstanceViewModel
    {
        //external data
        
        /// <summary>
        /// Gets or sets the workflow data instance.
        /// </summary>
        public DataInstance WorkflowDataInstance { get; set; }

        /// <summary>
        /// Gets or sets the workflow instance ID.
        /// </summary>
        public Guid WorkflowInstanceId { get; set; }

        /// <summary>
        /// Gets or sets a brief description of the data item represented by this Carbon data instance.
        /// </summary>
        public string DataItemDescription { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CarbonDataInstanceViewModel"/> class.
        /// </summary>
        /// <param name="workflowInstanceId">The workflow instance ID.</param>
        /// <param name="dataInstance">The data instance.</param>
        public CarbonDataInstanceViewModel(Guid workflowInstanceId, DataInstance dataInstance)
        {
            WorkflowInstanceId = workflowInstanceId;
            WorkflowDataInstance = dataInstance;
        }

        /// <summary>
        /// Called when [data item value set].
        /// </summary>
        protected void OnDataItemValueSet()
        {
            AdvanceStepIfRequired();
        }

        /// <summary>
        /// Advance to the next workflow step if required.
        /// </summary>
        protected void AdvanceStepIfRequired()
        {
            // Only items whose data definition sets AutoAdvanceWhenSet move the workflow on; every
            // other item waits for the user to advance.
            if (WorkflowDataInstance.Data.AutoAdvanceWhenSet)
            {
                SendAdvanceStepMessage();
            }
        }

        private void SendAdvanceStepMessage()
        {
            // Fire-and-forget, so the setter or scan callback that triggered this returns at once;
            // nothing awaits or observes this task.
            _ = Task.Run(async () =>
            {
                // The 500 ms pause lets the captured value show on screen before the workflow
                // leaves this step.
                await Task.Delay(500)
                    .ConfigureAwait(false);
                // The delay resumes off the UI thread, so the message has to be marshalled back
                // onto it.
                Messaging.SendOnUiThread(new WorkflowMessage()
                {
                    MessageType = WorkflowMessageType.AdvanceToNextStep
                });
            });
        }
    }
}
