#region Usings

using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Carbon.Visitors;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

#endregion Usings

namespace CalveTor.Carbon
{
	/// <summary>
	/// Represents a web service call execution during a workflow runtime.
	/// </summary>
	public sealed class WebServiceCallStepInstance: StepInstance
	{
		/// <summary>
		/// The web service call step definition.
		/// </summary>
		private WebServiceCallStep _stepDefinition;

		/// <summary>
		/// The task scheduler to execute pre- and post actions for the website calls.
		/// </summary>
		private readonly ConcurrentExclusiveSchedulerPair _taskScheduler;

		/// <summary>
		/// The list of return value instances.
		/// </summary>
		private readonly List<ReturnValueInstance> _returnValueInstances;

		/// <summary>
		/// The ID of the step definition workflow step instance.
		/// </summary>
		private readonly Guid _webServiceCallStepId;

		/// <summary>
		/// Gets the task scheduler object to execute the pre- and post actions.
		/// </summary>
		[JsonIgnore]
		public ConcurrentExclusiveSchedulerPair TaskScheduler => _taskScheduler;

		/// <summary>
		/// Gets the identifier of the step definition website call step.
		/// </summary>
		public Guid WebServiceCallStepId => _webServiceCallStepId;

		/// <summary>
		/// Gets the object that represents the static part of a step instance in this workflow.
		/// </summary>
		[JsonIgnore]
		public override Step StepDefinition => _stepDefinition;

		/// <summary>
		/// Gets the list of return value instances.
		/// </summary>
		public IEnumerable<ReturnValueInstance> ReturnValueInstances => _returnValueInstances.ToArray();

		/// <summary>
		/// Gets the list of data instances.
		/// </summary>
		[JsonIgnore]
		public override IEnumerable<DataInstance> DataInstances => _returnValueInstances.Select(r => r.DataInstance);

		/// <summary>
		/// Gets or sets a value indicating whether a technical failure occurred while the web service was executed.
		/// It is set to true if a web service fails due to infructuous reasons (like a network timeout, a JSON
		/// parsing error, etc.). It is false if the call actually succeed. This does not refer to a web service
		/// error DTO being returned from a web service that indicates an application level failure.
		/// </summary>
		public bool TechnicalFailureOccurred { get; set; }

		/// <summary>
		/// Represents the null-object create out of default values for Carbon.WebServiceCallStepInstance object.
		/// </summary>
		public static WebServiceCallStepInstance NullObject => NullInstance;

		/// <summary>
		/// Builds from a live definition; the step ID is taken from the definition's
		/// DomainInstanceId.
		/// </summary>
		internal WebServiceCallStepInstance(WebServiceCallStep stepDefinition, IEnumerable<ReturnValueInstance> returnValueInstances)
		{
			// Argument validation.
			Validate.Argument(stepDefinition, nameof(stepDefinition)).IsNotNull().AndArgument(returnValueInstances, nameof(returnValueInstances)).IsNotNull();

			_stepDefinition = stepDefinition;
			_webServiceCallStepId = _stepDefinition.DomainInstanceId;

			// The given sequence is copied, so later changes to the caller's collection do not
			// reach this instance.
			_returnValueInstances = new List<ReturnValueInstance>(returnValueInstances);
			_taskScheduler = new ConcurrentExclusiveSchedulerPair();
		}

		/// <summary>
		/// Used when deserializing. The definition stays null until LoadStepDefinitionFromModel
		/// runs, so StepDefinition must not be read before then.
		/// </summary>
		[JsonConstructor]
		internal WebServiceCallStepInstance(Guid webServiceCallStepId, IEnumerable<ReturnValueInstance> returnValueInstances)
		{
			// Argument validation.
			Validate.Argument(returnValueInstances, nameof(returnValueInstances)).IsNotNull();

			_webServiceCallStepId = webServiceCallStepId;

			_returnValueInstances = new List<ReturnValueInstance>(returnValueInstances);
			_taskScheduler = new ConcurrentExclusiveSchedulerPair();
		}

		/// <summary>
		/// Shared sentinel with fixed IDs and no return values; callers share this one object.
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
		/// Loads the step definition from a carbon model by resolving the workflow step instance ID.
		/// </summary>
		/// <param name="model">The containing carbon model.</param>
		public void LoadStepDefinitionFromModel(CarbonModel model)
		{
			// The cast throws if the ID resolves to a different step type; it yields null if
			// nothing is found.
			_stepDefinition = (WebServiceCallStep) model.FindSelfOrChildByDomainInstanceId(WebServiceCallStepId);
		}

		/// <summary>
		/// Loads the data item and return value definitions.
		/// </summary>
		/// <param name="model">The carbon model that is used to resolve it from.</param>
		public void LoadDataItemDefinitions(CarbonModel model)
		{
			// Call after deserialization and before ConvertDataItemValues, which needs Data to be
			// set.
			foreach (var returnValueInstance in _returnValueInstances)
			{
				// Both lookups go through the model by stored ID, so each ID must exist in this
				// model.
				returnValueInstance.DataInstance.Data = (DataItem) model.FindSelfOrChildByDomainInstanceId(returnValueInstance.DataInstance.DataItemId);
				returnValueInstance.ReturnValue = (ReturnValue) model.FindSelfOrChildByDomainInstanceId(returnValueInstance.ReturnValueId);
			}
		}

		/// <summary>
		/// Goes through the data instance and converts values to <see cref="DataItem"/> representation.
		/// E.g. if a data instance's value is a JObject, it is converted into user an appropriate
		/// type like <see cref="PersonalInformationData"/>, <see cref="VehicleIdentificationData"/>, etc.
		/// </summary>
		/// <param name="model">The carbon model that is used to resolve instances from.</param>
		public void ConvertDataItemValues(CarbonModel model)
		{
			foreach (var returnValueInstance in _returnValueInstances)
			{
				// Prepare the data instance object. It is important to access the value through the data instance
				// object, if we wanted to use the returnValueInstance.Value property, the data instance would not
				// be changed, because Value is an immutable value returned, not a reference.
				var dataInstance = returnValueInstance.DataInstance;

				// Prepare an object mapper. This is not done at JSON deserialization since it is a generic mapper that is not specific for the mapping
				// here.
				if (dataInstance.Value is JObject jObject)
				{
					// The data item's type chooses the target type. Values that are not JObject
					// are left unchanged.
					var objectMapper = new JObjectToDataItemValueVisitor(jObject);

					// Convert value when the underlying representation is a JObject.
					// The setter stamps DateCaptured, so the loaded one is put back after it.
					var dateCaptured = dataInstance.DateCaptured;
					dataInstance.Value = dataInstance.Data.Accept(objectMapper);
					dataInstance.DateCaptured = dateCaptured;
				}
			}
		}
	}
}
