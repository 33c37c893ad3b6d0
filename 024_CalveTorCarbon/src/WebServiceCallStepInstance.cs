using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Carbon.Visitors;

namespace CalveTor.Carbon
{
    /// <summary>
    /// Defines the Read-Only <see cref="WebServiceCallStepInstance"/> pertaining to the <see cref="WebServiceCallStep"/> used to track and execute the <see cref="CarbonModel"/>.
    /// </summary>
    public sealed class WebServiceCallStepInstance : StepInstance
    {
        /// <summary>
        /// The static <see cref="NullObject"/> instance.
        /// </summary>
        private static readonly WebServiceCallStepInstance NullInstance = new WebServiceCallStepInstance(new WebServiceCallStep
                                                                                                         {
                                                                                                             DomainInstanceId = Guid.Parse("40419DA6-72F7-4B42-844A-B88053101647"),
                                                                                                             Name = "NullInstance",
                                                                                                             NextStep = new EndStep
                                                                                                                        {
                                                                                                                            DomainInstanceId = Guid.Parse("15D37FD6-0061-11E5-9203-9179B664A5DC"), 
                                                                                                                            Name = "EndNullInstance"
                                                                                                                        },
                                                                                                             ReturnValues = Enumerable.Empty<ReturnValue>()
                                                                                                         }, Enumerable.Empty<ReturnValueInstance>());

        /// <summary>
        /// The <see cref="ConcurrentExclusiveSchedulerPair"/> that coordinates the interaction between concurrent readers and exclusive writers.
        /// </summary>
        private readonly ConcurrentExclusiveSchedulerPair _taskScheduler;

        /// <summary>
        /// The Collection of <see cref="ReturnValueInstance"/>.
        /// </summary>
        private readonly List<ReturnValueInstance> _returnValueInstances;

        /// <summary>
        /// The unique ID of the <see cref="WebServiceCallStep"/>.
        /// </summary>
        private readonly Guid _webServiceCallStepId;

        /// <summary>
        /// The <see cref="StepDefinition"/>.
        /// </summary>
        private WebServiceCallStep _stepDefinition;

        /// <summary>
        /// Gets the <see cref="TaskScheduler"/>.
        /// </summary>
        [JsonIgnore]
        public ConcurrentExclusiveSchedulerPair TaskScheduler => _taskScheduler;

        /// <summary>
        /// Gets the unique ID of the <see cref="WebServiceCallStep"/>.
        /// </summary>
        public Guid WebServiceCallStepId => _webServiceCallStepId;

        /// <summary>
        /// Gets the <see cref="StepDefinition"/>.
        /// </summary>
        [JsonIgnore]
        public override Step StepDefinition => _stepDefinition;

        /// <summary>
        /// Gets the enumeration of <see cref="ReturnValueInstance"/>.
        /// </summary>
        public IEnumerable<ReturnValueInstance> ReturnValueInstances => _returnValueInstances.ToArray();

        /// <summary>
        /// Gets the <see cref="DataInstance"/>.
        /// </summary>
        [JsonIgnore]
        public override IEnumerable<DataInstance> DataInstances => _returnValueInstances.Select(r => r.DataInstance);

        /// <summary>
        /// Gets or sets the option indicating whether any if the <see cref="DataInstance"/> have a <see cref="DataInstance.HasTechnicalFailure"/>.
        /// </summary>
        public bool TechnicalFailureOccurred { get; set; }

        /// <summary>
        /// Gets the NullObject of the <see cref="WebServiceCallStepInstance"/> type.
        /// </summary>
        public static WebServiceCallStepInstance NullObject => NullInstance;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceCallStepInstance"/> class for the specified arguments.
        /// </summary>
        /// <param name="stepDefinition">The <see cref="WebServiceCallStep"/> of this instance.</param>
        /// <param name="returnValueInstances">The <see cref="ReturnValueInstance"/>s for this instance.</param>
        /// <exception cref="ArgumentNullException">If any of the arguments are null.</exception>
        internal WebServiceCallStepInstance(WebServiceCallStep stepDefinition, IEnumerable<ReturnValueInstance> returnValueInstances)
        {
            Validate.Argument(stepDefinition).IsNotNull(nameof(stepDefinition));
            Validate.Argument(returnValueInstances).IsNotNull(nameof(returnValueInstances));

            _stepDefinition = stepDefinition;
            // The ID is taken from the definition so both constructors leave WebServiceCallStepId
            // set, which LoadStepDefinitionFromModel relies on after deserialization.
            _webServiceCallStepId = _stepDefinition.DomainInstanceId;
            // The list is a private copy of the given sequence, so later changes to the caller's
            // collection do not reach this instance.
            _returnValueInstances = new List<ReturnValueInstance>(returnValueInstances);
            // Each instance gets its own scheduler pair; readers run on its concurrent scheduler
            // and writers on its exclusive one, so the return values of one step are coordinated
            // independently of other steps.
            _taskScheduler = new ConcurrentExclusiveSchedulerPair();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceCallStepInstance"/> class for the specified arguments.
        /// </summary>
        /// <param name="webServiceCallStepId">The <see cref="Guid"/> ID of the <see cref="WebServiceCallStep"/> for this instance.</param>
        /// <param name="returnValueInstances">The <see cref="ReturnValueInstance"/>s for this instance.</param>
        /// <exception cref="ArgumentNullException">If any of the arguments are null.</exception>
        [JsonConstructor]
        internal WebServiceCallStepInstance(Guid webServiceCallStepId, IEnumerable<ReturnValueInstance> returnValueInstances)
        {
            Validate.Argument(returnValueInstances).IsNotNull(nameof(returnValueInstances));

            // This constructor is used by JSON deserialization and leaves the step definition
            // null; LoadStepDefinitionFromModel must run before StepDefinition is read.
            _webServiceCallStepId = webServiceCallStepId;
            _returnValueInstances = new List<ReturnValueInstance>(returnValueInstances);
            _taskScheduler = new ConcurrentExclusiveSchedulerPair();
        }

        /// <summary>
        /// Loads the <see cref="StepDefinition"/> using the <see cref="WebServiceCallStepId"/> from the <see cref="CarbonModel"/>.
        /// </summary>
        /// <param name="model">The <see cref="CarbonModel"/> for the <see cref="WorkflowInstance"/>.</param>
        public void LoadStepDefinitionFromModel(CarbonModel model)
        {
            // The cast throws InvalidCastException if the ID resolves to an object other than a
            // WebServiceCallStep, and leaves the definition null if the lookup returns null.
            _stepDefinition = (WebServiceCallStep)model.FindSelfOrChildByDomainInstanceId(this.WebServiceCallStepId);
        }

        /// <summary>
        /// Loads <see cref="StepInstance.DataInstances"/> <see cref="DataInstance.Data"/> and the <see cref="ReturnValueInstances"/>
        /// <see cref="ReturnValueInstance.ReturnValue"/> every instance may have for <see cref="CarbonObject"/> references.
        /// </summary>
        /// <param name="model">The <see cref="CarbonModel"/> for the <see cref="WorkflowInstance"/>.</param>
        public void LoadDataItemDefinitions(CarbonModel model)
        {
            // After deserialization only the IDs are populated; this pass restores the Data and
            // ReturnValue references, and it must run before ConvertDataItemValues, which
            // dereferences Data.
            foreach (var returnValueInstance in _returnValueInstances)
            {
                // A direct cast, so an ID that resolves to a different object type throws rather
                // than leaving Data null.
                returnValueInstance.DataInstance.Data = (DataItem)model.FindSelfOrChildByDomainInstanceId(returnValueInstance.DataInstance.DataItemId);
                returnValueInstance.ReturnValue = (ReturnValue)model.FindSelfOrChildByDomainInstanceId(returnValueInstance.ReturnValueId);
            }
        }

        /// <summary>
        /// Converts <see cref="DataInstance.Value"/>s that are <see cref="JToken"/> into their concrete instances as defined by the <see cref="DataInstance.Data"/> value.
        /// </summary>
        /// <param name="model">The <see cref="CarbonModel"/> for the <see cref="WorkflowInstance"/>.</param>
        public void ConvertDataItemValues(CarbonModel model)
        {
            foreach (var returnValueInstance in _returnValueInstances)
            {
                var dataInstances = returnValueInstance.DataInstance;
                // Values already converted, or deserialized as primitives, are not JObject and are
                // left untouched, so repeated calls do not convert twice.
                var jObjectTypednstanceValue = dataInstances.Value as JObject;
                
                if (jObjectTypednstanceValue == null)
                {
                    continue;
                }                

                // Only JObject values are handled here; a JArray or JValue is skipped by the check
                // above.
                var visitor = new JObjectToDataItemValueVisitor(jObjectTypednstanceValue);
                // The data item definition decides the concrete type, so Data must already be
                // loaded by LoadDataItemDefinitions or this throws a NullReferenceException.
                // The setter stamps DateCaptured, so the loaded one is put back after it.
                var dateCaptured = dataInstances.DateCaptured;
                dataInstances.Value = dataInstances.Data.Accept(visitor);
                dataInstances.DateCaptured = dateCaptured;
            }
        }
    }
}
