using Newtonsoft.Json;
using CalveTor.Beryllium.ArgumentValidation;
using System;
using System.Collections.Generic;
using System.Linq;


namespace CalveTor.Carbon
{
    /// <summary>
    /// Represents a workflow instance
    /// </summary>
    public sealed class WorkflowInstance
    {
        /// <summary>
        /// Gets the unique identifier of the workflow instance
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Gets the <see cref="DateTimeOffset"/> at which the workflow instance was started
        /// </summary>
        public DateTimeOffset StartedAt { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="DateTimeOffset"/> at which the workflow instance was completed
        /// </summary>
        public DateTimeOffset CompletedAt { get; set; }

        /// <summary>
        /// Gets or sets the longitude at which the workflow was initiated
        /// </summary>
        public Double Longitude { get; set; }

        /// <summary>
        /// Gets or sets the latitude at which the workflow was initiated
        /// </summary>
        public Double Latitude { get; set; }

        /// <summary>
        /// Gets or sets the platform identifier of the product
        /// </summary>
        public String ProductPlatformId { get; set; }

        /// <summary>
        /// Gets or sets the version number of the application
        /// </summary>
        public String ApplicationVersionNumber { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the user responsible to capture this instance
        /// </summary>
        public String CapturedBySubjectId { get; set; }

        /// <summary>
        /// Gets or sets the device identifier from which the workflow instance was captured
        /// </summary>
        public String CapturedByDevicedId { get; set; }

        /// <summary>
        /// Gets or sets the logical device identifier from which the workflow instance was captured
        /// </summary>
        public String CapturedByLogicalDeviceId { get; set; }

        /// <summary>
        /// Gets the <see cref="Id"/> of the <see cref="Workflow"/> by which this instance was initiated
        /// </summary>
        public Guid InitiationWorkflowId { get; }

        /// <summary>
        /// Gets the <see cref="Workflow"/> by which this instance was initiated
        /// </summary>
        [JsonIgnore]
        public Workflow InitiationWorkflow { get; private set; }

        /// <summary>
        /// Gets a the <see cref="StepInstance"/>s
        /// </summary>
        public IEnumerable<StepInstance> StepInstances => _stepInstances.ToArray();

        /// <summary>
        /// Gets a dictionary containing input parameters with which the workflow was executed
        /// </summary>
        public Dictionary<string, object> InputParameters { get; }

        /// <summary>
        /// Gets the xml that represents the workflow model when the workflow instance was initialized.
        /// </summary>
        public string ModelXml { get; private set; }

        /// <summary>
        /// Gets a dictionary containing output parameters populated after the workflow was executed
        /// </summary>
        public Dictionary<string, object> OutputParameters { get; }

        /// <summary>
        /// Gets a list containing abandoned step instances.
        /// These could be essential for populating <see cref="OutputParameters"/> because
        /// both regular and dynamic flows may hold captured data that were later abandoned because
        /// of another step (e.g. go-back)
        /// </summary>
        public IEnumerable<StepInstance> AbandonedStepInstances => _abandonedStepInstances.ToArray();

        /// <summary>
        /// Gets a value indicating if this instance has been processed to completion
        /// </summary>
        public bool IsCompleted { get; internal set; }

        /// <summary>
        /// Gets the current <see cref="StepInstance"/> represents the last captured <see cref="StepInstance"/> if not yet completed
        /// </summary>
        [JsonIgnore]
        public StepInstance CurrentStep
            => !IsCompleted && _stepInstances.Count > 0
                ? _stepInstances.Peek()
                : DataCaptureStepInstance.NullObject;

        /// <summary>
        /// Used when restoring from JSON. A placeholder Workflow stands in until
        /// LoadInitiationWorkflowDefinition runs; until then the instance holds no definitions, so
        /// PopulateOutputParameters and GetDataInstance work against the placeholder instead of the
        /// initiation workflow.
        /// </summary>
        [JsonConstructor]
        internal WorkflowInstance
        (
            string modelXml,
            Guid initiationWorkflowId,
            Dictionary<string, object> inputParameters,
            StepInstance[] stepInstances,
            StepInstance[] abandonedStepInstances,
            DateTimeOffset startedAt,
            Guid id,
            bool isCompleted
        ) : this(modelXml, new Workflow(), inputParameters)
        {
            // Overwrites the id the chained constructor took from the placeholder workflow.
            InitiationWorkflowId = initiationWorkflowId;
            // Stack enumeration yields the newest step first, which is how StepInstances
            // serializes it. Reversing before the stack constructor pushes the steps in that order
            // keeps the newest on top, so CurrentStep and the order of StepInstances survive a
            // round trip.
            _stepInstances = new Stack<StepInstance>(stepInstances.Reverse());
            _abandonedStepInstances = new List<StepInstance>(abandonedStepInstances);
            StartedAt = startedAt;
            Id = id;
            IsCompleted = isCompleted;
        }

        private readonly Stack<StepInstance> _stepInstances = new Stack<StepInstance>();
        private readonly List<StepInstance> _abandonedStepInstances = new List<StepInstance>();

        internal WorkflowInstance(string modelXml, Workflow initiationWorkflow, Dictionary<string, object> inputParameters)
        {
            ArgumentValidations.IsNotNull(Validate.Argument(initiationWorkflow, nameof(initiationWorkflow)));

            InitiationWorkflowId = initiationWorkflow.DomainInstanceId;
            ModelXml = modelXml;
            InitiationWorkflow = initiationWorkflow;
            // A null dictionary is replaced by an empty one, so lookups never see null.
            InputParameters = inputParameters ?? new Dictionary<string, object>();
            OutputParameters = new Dictionary<string, object>();
            Id = Guid.NewGuid();
            StartedAt = DateTimeOffset.Now;
            IsCompleted = false;
        }

        /// <summary>
        /// Adds a step to this instance
        /// </summary>
        /// <param name="stepInstance"></param>
        internal void AddStep(StepInstance stepInstance)
        {
            ArgumentValidations.IsNotNull(Validate.Argument(stepInstance, nameof(stepInstance)));

            _stepInstances.Push(stepInstance);
        }

        /// <summary>
        /// Abandons the current step
        /// </summary>
        internal void AbandonStep()
        {
            // Abandoning with no steps does nothing.
            if (!_stepInstances.Any())
                return;

            var stepInstance = _stepInstances.Pop();

            // The popped step has already left the stack, so CurrentStep now reads the step below
            // it. When that step is a web service call and more than one step remains, it is
            // abandoned too, after the popped step is added to the abandoned list.
            if (CurrentStep is WebServiceCallStepInstance && _stepInstances.Count > 1)
            {
                _abandonedStepInstances.Add(stepInstance);
                // Recursion repeats the check, so a run of web service call steps is unwound until
                // the stack holds one step or the new top is not a web service call.
                AbandonStep();
                return;
            }

            _abandonedStepInstances.Add(stepInstance);
        }

        /// <summary>
        /// Returns an abandoned <see cref="StepInstance"/> with the specified name
        /// </summary>
        /// <param name="stepName"></param>
        /// <returns></returns>
        internal StepInstance GetPreviouslyAbandonedStepInstance(string stepName)
        {
            // Only the first match is returned and removed, so with several abandoned steps of the
            // same name the earliest abandoned one is reused first. Returns null when none
            // matches.
            var stepInstance = _abandonedStepInstances.FirstOrDefault(s => s.StepDefinition.Name == stepName);

            if (stepInstance != null)
            {
                _abandonedStepInstances.Remove(stepInstance);
            }

            return stepInstance;
        }

        /// <summary>
        /// Populates the <see cref="OutputParameters"/> based on the expression defined on each
        /// <see cref="WorkflowOutputParameter"/> instance
        /// </summary>
        public void PopulateOutputParameters()
        {
            // The dictionary is rebuilt from scratch on each call.
            OutputParameters.Clear();
            foreach (var outParameter in InitiationWorkflow.WorkflowOutputParameters)
            {
                var visitor = new ValueProviderVisitor(this, false);
                var result = outParameter.ValueProvider.Accept<object>(visitor);
                // A null result is kept only when the parameter asks for it.
                if (result != null || outParameter.IncludeIfNull)
                {
                    // When two output parameters share a property name, the first one defined wins
                    // and later ones are skipped.
                    if (!OutputParameters.ContainsKey(outParameter.PropertyName))
                    {
                        OutputParameters.Add(outParameter.PropertyName, result);
                    }
                }
            }
        }

        public void LoadInitiationWorkflowDefinition(CarbonModel model)
        {
            // The cast throws if the found item is not a Workflow.
            InitiationWorkflow = (Workflow)model.FindSelfOrChildByDomainInstanceId(InitiationWorkflowId);
        }

        /// <summary>
        /// Searches captured steps newest first, so a data item captured on several steps yields
        /// its latest value. Falls back to initiation parameters, returning null when neither
        /// source has a non-null value.
        /// </summary>
        public DataInstance GetDataInstance(string dataItemName, bool doNotIncludeCurrentStep)
        {
            // Skip(1) leaves out the top of the stack, which is the current step while the
            // instance is not completed.
            foreach (var stepInstance in StepInstances.Skip(doNotIncludeCurrentStep ? 1 : 0))
            {
                foreach (var dataInstance in stepInstance.DataInstances)
                {
                    if (dataInstance.Data.Name == dataItemName)
                        return dataInstance;
                }
            }

            foreach (var workflowInitiationParameter in InitiationWorkflow.WorkflowInitiationParameters)
            {
                if (workflowInitiationParameter.DataItem == null)
                    continue;

                if (workflowInitiationParameter.DataItem.Name != dataItemName)
                    continue;

                // The inner loop repeats the same name filter, but the value is looked up by the
                // outer parameter's name. With one matching parameter, for example, an input under
                // its name wins over its default value.
                foreach (var wip in InitiationWorkflow.WorkflowInitiationParameters)
                {
                    if (wip.DataItem == null)
                        continue;

                    if (wip.DataItem.Name != dataItemName)
                        continue;

                    var val = InputParameters.ContainsKey(workflowInitiationParameter.ParameterName)
                       ? InputParameters[workflowInitiationParameter.ParameterName]
                       : wip.DefaultValue;

                    // A null value means this parameter supplies nothing, so the search moves on
                    // to later matching parameters.
                    if (val != null)
                        return new DataInstance(wip.DataItem, val);
                }
            }

            return null;
        }
    }
}
