/*
 * Pairs a return-value definition with the DataInstance that holds its value. Only ReturnValueId
 * and DataInstance are serialized. ReturnValue is ignored by JSON, so it comes back empty and has
 * a public setter for restoring it.
 */
namespace CalveTor.Carbon
{
    #region Using

    using System;

    using Newtonsoft.Json;

    #endregion

    public sealed class ReturnValueInstance
    {
        #region Private Members

        private readonly DataInstance _dataInstance;

        #endregion

        #region Public Members

        [JsonIgnore]
        public ReturnValue ReturnValue { get; set; }

        /// <summary>
        /// Read-only; fixed at construction.
        /// </summary>
        public DataInstance DataInstance { get { return _dataInstance; } }

        public Guid ReturnValueId { get; set; }

        #endregion

        #region Constructors

        internal ReturnValueInstance(ReturnValue returnValue, DataInstance dataInstance)
        {
            ReturnValue = returnValue;
            // Dereferences returnValue, so this constructor needs a non-null definition.
            ReturnValueId = returnValue.DomainInstanceId;
            _dataInstance = dataInstance;
        }

        [JsonConstructor]
        internal ReturnValueInstance(Guid returnValueId, ReturnValue returnValue, DataInstance dataInstance)
        {
            ReturnValue = returnValue;
            // The id is taken as given, since the definition is normally absent when loading.
            ReturnValueId = returnValueId;
            _dataInstance = dataInstance;
        }

        #endregion
    }
}
