/*
 * Abstract base for a step instance, exposing its definition and its captured data.
 */
namespace CalveTor.Carbon
{
    #region Using

    using System.Collections.Generic;

    using Newtonsoft.Json;

    #endregion

    public abstract class StepInstance
    {
        #region Public Members

        public abstract Step StepDefinition { get; }

        public abstract IEnumerable<DataInstance> DataInstances { get; }

        #endregion
    }
}
