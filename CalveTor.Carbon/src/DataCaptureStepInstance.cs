/*
 * Holds the data captured for one data-capture step: the step definition and a private list of
 * DataInstance objects, each of which points back here through CurrentStep. The definition-based
 * constructor links everything at once. The JSON constructor keeps only the step id and the data
 * instances, so a loaded instance needs three calls in order. LoadStepDefinitionFromModel restores
 * the definition and the back-links, LoadDataItemDefinitions restores each instance's Data, and
 * ConvertDataItemValues then rebuilds typed values. It goes last because it calls Data.Accept and
 * the Value setter, which read CurrentStep and Data.
 */
namespace CalveTor.Carbon
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using CalveTor.Beryllium.ArgumentValidation;

    using Newtonsoft.Json;

    #endregion

    public sealed class DataCaptureStepInstance : StepInstance
    {
        #region Private Members

        /// <summary>
        /// Not readonly because LoadStepDefinitionFromModel replaces it; after JSON construction it
        /// stays null until that call.
        /// </summary>
        private DataCaptureStep _stepDefinition;
        private readonly List<DataInstance> _dataInstances;

        #endregion

        #region Public Members

        public Guid DataCaptureStepId { get; private set; }

        /// <summary>
        /// Only DataCaptureStepId is serialized; the definition is rebuilt from the model by id.
        /// </summary>
        [JsonIgnore]
        public override Step StepDefinition { get { return _stepDefinition; } }

        /// <summary>
        /// Returns a fresh array on each call, so callers cannot add to or remove from the internal
        /// list.
        /// </summary>
        public override IEnumerable<DataInstance> DataInstances { get { return _dataInstances.ToArray(); } }

        #endregion

        #region NullObject

        /// <summary>
        /// Shared placeholder with fixed ids, no data items and an end step as its next step, so
        /// callers can avoid null checks.
        /// </summary>
        private static readonly DataCaptureStepInstance _nullInstance =
            new DataCaptureStepInstance(new DataCaptureStep
                                        {
                                            DomainInstanceId = Guid.Parse("091D3D18-0061-11E5-8703-9179B664A5DC"),
                                            Name = "NullInstance",
                                            NextStep = new EndStep
                                                       {
                                                           DomainInstanceId = Guid.Parse("15D37FD6-0061-11E5-9203-9179B664A5DC"),
                                                           Name = "EndNullInstance"
                                                       },
                                            DataItems = Enumerable.Empty<DataItem>()
                                        },
                                        Enumerable.Empty<DataInstance>());

        public static DataCaptureStepInstance NullObject { get { return _nullInstance; } }

        #endregion

        #region Constructors

        internal DataCaptureStepInstance(DataCaptureStep stepDefinition, IEnumerable<DataInstance> dataInstances)
        {
            Validate.Argument(stepDefinition, "stepDefinition").IsNotNull().AndArgument(dataInstances, "dataInstances").IsNotNull();

            _stepDefinition = stepDefinition;
            DataCaptureStepId = _stepDefinition.DomainInstanceId;
            // Copies the sequence, so later changes to the caller's collection are not seen here.
            _dataInstances = new List<DataInstance>(dataInstances);

            // The back-links let each DataInstance reach this step's regex assignments when its
            // Value is set.
            foreach(var dataInstance in _dataInstances)
            {
                dataInstance.CurrentStep = this;
            }
        }

        /// <summary>
        /// Sets neither the definition nor the back-links; LoadStepDefinitionFromModel must follow.
        /// </summary>
        [JsonConstructor]
        internal DataCaptureStepInstance(Guid dataCaptureStepId, IEnumerable<DataInstance> dataInstances)
        {
            Validate.Argument(dataInstances, "dataInstances").IsNotNull();

            DataCaptureStepId = dataCaptureStepId;
            _dataInstances = new List<DataInstance>(dataInstances);
        }

        #endregion

        #region Public Methods

        public void LoadStepDefinitionFromModel(CarbonModel model)
        {
            // The cast throws InvalidCastException if the id resolves to something other than a
            // DataCaptureStep.
            _stepDefinition =
                (DataCaptureStep)model.FindSelfOrChildByDomainInstanceId(DataCaptureStepId);

            foreach (var dataInstance in _dataInstances)
            {
                dataInstance.CurrentStep = this;
            }
        }

        public void LoadDataItemDefinitions(CarbonModel model)
        {
            foreach (var dataInstance in _dataInstances)
            {
                // Must run before ConvertDataItemValues, which dispatches on Data.
                dataInstance.Data = (DataItem)model.FindSelfOrChildByDomainInstanceId(dataInstance.DataItemId);
            }
        }

        public void ConvertDataItemValues(CarbonModel model)
        {
            foreach (var dataInstance in _dataInstances)
            {
                // The type test is false for null, so null and already typed values are left
                // unchanged.
                if (!(dataInstance.Value is Newtonsoft.Json.Linq.JObject))
                {
                    continue;
                }

                var jObject = (Newtonsoft.Json.Linq.JObject) dataInstance.Value;
                var visitor = new Visitors.JObjectToDataItemValueVisitor(jObject);
                // Goes through the Value setter, so regex assignments run again; the loaded
                // DateCaptured is put back after the setter stamps it.
                var dateCaptured = dataInstance.DateCaptured;
                dataInstance.Value = dataInstance.Data.Accept(visitor);
                dataInstance.DateCaptured = dateCaptured;
            }
        }
        #endregion
    }
}
