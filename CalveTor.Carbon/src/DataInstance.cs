/*
 * Holds one captured value for a data item, linked to the item's definition through DataItemId and
 * Data and to its owning step through CurrentStep. Setting Value stamps DateCaptured with the
 * local time and then applies the owning step's regex assignments. Each assignment whose source is
 * this item matches the new value's text and writes the named group into the target item's
 * instance. Both constructors write the backing field directly, so initial values neither stamp a
 * time nor trigger assignments.
 */
namespace CalveTor.Carbon
{
    #region Using

    using System;
    using System.Linq;

    using Newtonsoft.Json;

    #endregion

    public sealed class DataInstance
    {
        #region Private Members

        private object _value;

        #endregion

        #region Public Members

        public Guid DataItemId { get; private set; }

        [JsonIgnore]
        public DataItem Data { get; set; }

        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                DateCaptured = DateTimeOffset.Now;
                PerformRegexAssignments();
            }
        }

        /// <summary>
        /// Returns early unless the owning step is a DataCaptureStepInstance whose definition is a
        /// DataCaptureStep with a non-null RegexAssignments list.
        /// </summary>
        private void PerformRegexAssignments()
        {
            var dataCaptureStepInstance = CurrentStep as DataCaptureStepInstance;
            var dataCaptureStep = dataCaptureStepInstance != null ? dataCaptureStepInstance.StepDefinition as DataCaptureStep : null;

            if (dataCaptureStep?.RegexAssignments == null)
            {
                return;
            }

            // Needs Data to be set, because assignments are matched by the source item's id.
            var regexAssignments = dataCaptureStep.RegexAssignments.Where(r => r.DataItemSource.DomainInstanceId == Data.DomainInstanceId);

            foreach (var regexAssignment in regexAssignments)
            {
                // Value is matched as text. ExplicitCapture means only named groups capture, and a
                // match running past one second throws RegexMatchTimeoutException.
                var value =
                    System.Text.RegularExpressions.Regex.Match(Value.ToString(),
                                                               regexAssignment.RegularExpression,
                                                               System.Text.RegularExpressions.RegexOptions.Singleline |
                                                               System.Text.RegularExpressions.RegexOptions.CultureInvariant |
                                                               System.Text.RegularExpressions.RegexOptions.ExplicitCapture, TimeSpan.FromSeconds(1))?.Groups[
                                                                   regexAssignment
                                                                       .MatchGroupName]?.Value;

                if (value == null)
                {
                    continue;
                }

                // The target is the first instance in the same step whose item id equals the
                // assignment's target id.
                var targetInstance =
                    dataCaptureStepInstance.DataInstances.FirstOrDefault(
                                                                         d =>
                                                                         d.Data.DomainInstanceId == regexAssignment.DataItemTarget.DomainInstanceId);

                if (targetInstance == null)
                {
                    continue;
                }

                var visitor = new Visitors.StringToDataItemValueVisitor(value);
                // Assigning through the setter also gives the target a new DateCaptured and runs
                // the target's own assignments in turn.
                targetInstance.Value = targetInstance.Data.Accept(visitor);
            }
        }

        public DateTimeOffset DateCaptured { get; set; }

        public StepInstance CurrentStep { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Needs a non-null data item, because its id is read here.
        /// </summary>
        internal DataInstance(DataItem data, object value)
        {
            Data = data;
            DataItemId = data.DomainInstanceId;
            _value = value;
        }

        /// <summary>
        /// Data is not serialized, so after loading DataItemId comes from JSON and Data is usually
        /// null until LoadDataItemDefinitions sets it.
        /// </summary>
        [JsonConstructor]
        internal DataInstance(Guid dataItemId, DataItem data, object value)
        {
            Data = data;
            DataItemId = dataItemId;
            _value = value;
        }

        #endregion
    }
}
