using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Beryllium.Text;
using CalveTor.Carbon.Data;
using CalveTor.Potassium.Data;

namespace CalveTor.Carbon
{
    /// <summary>
    /// Defines the visitor that visits the <see cref="ValueProvider"/>s.
    /// </summary>
    public class ValueProviderVisitor : CarbonVisitor<object>
    {
        /// <summary>
        /// The <see cref="WorkflowInstance"/> of the instance.
        /// </summary>
        private readonly WorkflowInstance _instance;

        /// <summary>
        /// Passed through to the workflow lookup so a value can be resolved without seeing data
        /// captured by the step currently being evaluated.
        /// </summary>
        private readonly bool _doNotIncludeCurrentStep;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueProviderVisitor"/> class.
        /// </summary>
        /// <param name="instance">The <see cref="WorkflowInstance"/> of the instance.</param>
        /// <param name="doNotIncludeCurrentStep">When <c>true</c>, the current step is excluded when looking up data instances.</param>
        public ValueProviderVisitor(WorkflowInstance instance, bool doNotIncludeCurrentStep = false)
        {
            _instance = instance;
            _doNotIncludeCurrentStep = doNotIncludeCurrentStep;
        }

        /// <summary>
        /// Visits the given <see cref="ConstantTextValueProvider"/> and returns its Value.
        /// </summary>
        /// <param name="carbonObject">The <see cref="ConstantTextValueProvider"/> to visit.</param>
        /// <returns>
        /// The object representing the Value.
        /// </returns>
        /// <exception cref="ArgumentNullException">If the given argument is <c>null</c>.</exception>
        public override object Visit(ConstantTextValueProvider carbonObject)
        {
            Validate.Argument(carbonObject).IsNotNull(nameof(carbonObject));

            return carbonObject.Value;
        }

        /// <summary>
        /// Visits the given <see cref="FormattedTextValueProvider"/> and replaces/inserts the visited <see cref="ValueProvider.ValueProviders"/> in place 
        /// of the placeholders and returns the formatted text string.
        /// </summary>
        /// <param name="carbonObject">The <see cref="FormattedTextValueProvider"/> to visit.</param>
        /// <returns>
        /// The object representing the formatted text string.
        /// </returns>
        /// <exception cref="ArgumentNullException">If the given argument is <c>null</c>.</exception>
        public override object Visit(FormattedTextValueProvider carbonObject)
        {
            Validate.Argument(carbonObject).IsNotNull(nameof(carbonObject));

            var fieldValues = new List<object>();

            // Children are ordered by Index so that placeholder {0} maps to the lowest index, {1}
            // to the next, and so on, whatever order the collection holds.
            foreach (var carbonChildObject in carbonObject.ValueProviders.OrderBy(d => d.Index))
            {
                fieldValues.Add(carbonChildObject.Accept(this));
            }

            // Invariant culture keeps numbers and dates stable across devices, for example 1.5
            // stays "1.5" rather than "1,5". A placeholder beyond the number of children throws
            // FormatException.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, carbonObject.Format, fieldValues.ToArray());
        }

        /// <summary>
        /// Visits the given <see cref="ConcatenatedTextValueProvider"/> and concatenates the <see cref="ValueProvider.ValueProviders"/> and
        /// returns the concatenated text string.
        /// </summary>
        /// <param name="carbonObject">The <see cref="ConcatenatedTextValueProvider"/> to visit.</param>
        /// <returns>
        /// The object representing the concatenated text string.
        /// </returns>
        /// <exception cref="ArgumentNullException">If the given argument is <c>null</c>.</exception>
        public override object Visit(ConcatenatedTextValueProvider carbonObject)
        {
            Validate.Argument(carbonObject).IsNotNull(nameof(carbonObject));

            var stringBuilder = new StringBuilder();

            // Index ordering fixes the concatenation order; a child that yields null appends
            // nothing.
            foreach (var carbonChildObject in carbonObject.ValueProviders.OrderBy(d => d.Index))
            {
                stringBuilder.Append(carbonChildObject.Accept(this));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Visits the given <see cref="DataItemValueProvider"/> and returns the corresponding <see cref="DataItem"/> value.
        /// </summary>
        /// <param name="carbonObject">The <see cref="DataItemValueProvider"/> to visit.</param>
        /// <returns>
        /// The object representing the <see cref="DataItem"/> value.
        /// </returns>
        /// <exception cref="ArgumentNullException">If the given argument is <c>null</c>.</exception>
        public override object Visit(DataItemValueProvider carbonObject)
        {
            Validate.Argument(carbonObject).IsNotNull(nameof(carbonObject));

            var dataInstance = GetDataInstance(carbonObject.DataItem.Name);

            // An item that has not been captured yet resolves to null rather than throwing.
            if (dataInstance == null)
            {
                return null;
            }

            var visitor = new DataItemValueProviderVisitor(dataInstance, carbonObject.ConvertToString, carbonObject.Normalize);
            return carbonObject.DataItem.Accept(visitor);
        }

        /// <summary>
        /// Visits the given <see cref="DataItemHasValueProvider"/> and returns "Yes", if the value is present for the given <see cref="DataItem"/>,
        /// otherwise returns "No".
        /// </summary>
        /// <param name="carbonObject">The <see cref="DataItemHasValueProvider"/> to visit.</param>
        /// <returns>The text "Yes" or "No".
        /// </returns>
        /// <exception cref="ArgumentNullException">If the given argument is <c>null</c>.</exception>
        public override object Visit(DataItemHasValueProvider carbonObject)
        {
            Validate.Argument(carbonObject).IsNotNull(nameof(carbonObject));

            var dataInstance = GetDataInstance(carbonObject.DataItem.Name);

            // The second test only matters if Value is null, in which case it is also false, so
            // any non-null value, including an empty string, yields "Yes".
            if (dataInstance != null && 
                (dataInstance.Value != null || !string.IsNullOrEmpty(dataInstance.Value as string)))
            {
                return "Yes";
            }

            return "No";
        }
        
        /// <summary>
        /// Tries to match the <see cref="RegularExpressionDataItemValueProvider.RegularExpression"/> with the
        /// values of the <see cref="DataItemValueProvider.DataItem"/> in the <see cref="WorkflowInstance"/>
        /// and returns the matched value of the first successful match.
        /// </summary> 
        /// <param name="carbonObject">The <see cref="RegularExpressionDataItemValueProvider"/> to visit.</param>
        /// <returns>
        /// The matched value if the <see cref="RegularExpressionDataItemValueProvider.RegularExpression"/> is matched;
        /// otherwise the last value found for the data item, or <c>null</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException">If the given argument is <c>null</c>.</exception>
        public override object Visit(RegularExpressionDataItemValueProvider carbonObject)
        {
            Validate.Argument(carbonObject).IsNotNull(nameof(carbonObject));

            string value = null;

            // Steps are scanned in workflow order and the first non-empty value that matches wins;
            // later captures of the same item are not consulted once a match is found.
            foreach (var stepInstance in _instance.StepInstances)
            {
                foreach (var dataInstance in stepInstance.DataInstances)
                {
                    if (dataInstance.Data.Name != carbonObject.DataItem.Name)
                    {
                        continue;
                    }

                    // The direct cast throws InvalidCastException if the item holds a non-string
                    // value.
                    value = (string)dataInstance.Value;

                    // Empty captures are skipped but still overwrite value, so the fallback below
                    // may return an empty string.
                    if (string.IsNullOrEmpty(value))
                    {
                        continue;
                    }

                    var match = Regex.Match(value, carbonObject.RegularExpression);

                    if (!match.Success)
                    {
                        continue;
                    }

                    // Without a group name the whole match is returned; a named group that did not
                    // participate yields an empty string, not null.
                    value = string.IsNullOrEmpty(carbonObject.GroupName) ? match.Groups[0].Value : match.Groups[carbonObject.GroupName].Value;

                    if (carbonObject.Normalize)
                    {
                        value = value.ToNormalized();
                    }

                    return value;
                }
            }

            // No match was found, so the last value seen for the item, possibly null or empty, is
            // returned instead of the extract; Normalize is applied to it as well.
            if (carbonObject.Normalize)
            {
                value = value.ToNormalized();
            }

            return value;
        }

        /// <summary>
        /// Visits the given <see cref="ClaimValueProvider"/> and returns its value.
        /// </summary>
        /// <param name="carbonObject">The <see cref="ClaimValueProvider"/> to visit.</param>
        /// <returns>
        /// The object representing the value.
        /// </returns>
        public override object Visit(ClaimValueProvider carbonObject)
        {
            // Callers must use a derived visitor that overrides this method; the base always
            // throws.
            throw new NotImplementedException("This has to be overridden since accessing the claim data might be platform/endpoint specific.");
        }

        /// <summary>
        /// Visits the given <see cref="ConditionalValueProvider"/> and returns the value of the <see cref="ValueProvider"/> referenced
        /// for <c>true</c> or for <c>false</c>, depending on the value of <see cref="ConditionalValueProvider.BooleanDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">The <see cref="ConditionalValueProvider"/> to visit.</param>
        /// <returns>
        /// The object representing the value.
        /// </returns>
        /// <exception cref="ArgumentNullException">If the given argument is <c>null</c>.</exception>
        public override object Visit(ConditionalValueProvider carbonObject)
        {
            Validate.Argument(carbonObject).IsNotNull(nameof(carbonObject));

            var isTrue = false;
            var dataInstance = GetDataInstance(carbonObject.BooleanDataItem.Name);

            // An uncaptured boolean counts as false, so the false branch is taken.
            if (dataInstance != null && dataInstance.Value != null)
            {
                // The unboxing cast throws if the item holds anything other than a bool.
                isTrue = (bool)dataInstance.Value;
            }

            var valueProvider = isTrue
                                    ? carbonObject.TrueValueProviderReference.ValueProvider
                                    : carbonObject.FalseValueProviderReference.ValueProvider;

            var valueResult = valueProvider.Accept(this);

            return valueResult;
        }

        /// <summary>
        /// Gets the <see cref="DataInstance"/> for the given <see cref="DataItem"/>.
        /// </summary>
        /// <param name="dataItemName">Name of the data item.</param>
        /// <returns>The <see cref="DataInstance"/> of the <see cref="WorkflowInstance"/> for the given data item name.</returns>
        private DataInstance GetDataInstance(string dataItemName)
        {            
            return _instance.GetDataInstance(dataItemName, _doNotIncludeCurrentStep);
        }

        /// <summary>
        /// Visits the given <see cref="SodiumWorkflowRequestValueProvider"/> and creates a new instance of <see cref="WorkflowRequest"/>
        /// in order to place a request for a new <see cref="WorkflowInstance"/> in the Sodium domain.
        /// </summary>
        /// <param name="carbonObject">The <see cref="SodiumWorkflowRequestValueProvider"/> to visit.</param>
        /// <returns>An instance of the <see cref="WorkflowRequest"/> that contains information about
        /// placing a request to the new Sodium <see cref="WorkflowInstance"/>.</returns>
        public override object Visit(SodiumWorkflowRequestValueProvider carbonObject)
        {
            var workflowRequest = BuildWorkflowRequest(carbonObject);
            return workflowRequest;
        }

        /// <summary>
        /// Builds the new instance of <see cref="WorkflowRequest"/>.
        /// </summary>
        /// <param name="carbonObject">The <see cref="SodiumWorkflowRequestValueProvider"/> to visit.</param>
        /// <returns>The new instance of <see cref="WorkflowRequest"/>.</returns>
        private WorkflowRequest BuildWorkflowRequest(SodiumWorkflowRequestValueProvider carbonObject)
        {
            var workflow = new WorkflowRequest
            {
                SodiumDomainId = carbonObject.SodiumDomainId,
                DataViewReferencerName = carbonObject.DataViewReferencerName,
                WorkflowInitiationName = carbonObject.WorkflowInitiationName,
                DataItems = GetInitiationDataItems(carbonObject),
                DataViewItemNames = GetDataViewItemNames(carbonObject)
            };

            return workflow;
        }

        /// <summary>
        /// Gets the data view item names for the workflow from the <see cref="SodiumWorkflowRequestValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">The <see cref="SodiumWorkflowRequestValueProvider"/> to visit.</param>
        /// <returns>The <see cref="List{T}"/> of data view item names.</returns>
        private static List<string> GetDataViewItemNames(SodiumWorkflowRequestValueProvider carbonObject)
        {
            var dataViewItemNameList = new List<string>();

            foreach (var dataViewItemName in carbonObject.DataViewItemNames)
            {
                dataViewItemNameList.Add(dataViewItemName.ItemName);
            }

            return dataViewItemNameList;
        }

        /// <summary>
        /// Gets the initiation data elements for the destination workflow.
        /// </summary>
        /// <param name="carbonObject">The <see cref="SodiumWorkflowRequestValueProvider"/> to visit.</param>
        /// <returns>The <see cref="List{T}"/> containing information about the new <see cref="WorkflowInstance"/>.</returns>
        private List<InitiationDataItem> GetInitiationDataItems(SodiumWorkflowRequestValueProvider carbonObject)
        {
            var dataItems = new List<InitiationDataItem>();

            foreach (var nvp in carbonObject.DataItemValueProviders)
            {
                var value = nvp.Accept(this);

                var dataItem = new InitiationDataItem { Name = nvp.Name };

                // A Guid is tagged as Numeric. A value that is neither a Guid nor a non-empty
                // string is added with only its name set.
                var guidValue = value as Guid?;

                if (guidValue.HasValue)
                {
                    dataItem.ItemType = DataItemType.Numeric;
                    dataItem.Value = guidValue.Value;
                }

                // The text check runs after the Guid check; since a value cannot be both, at most
                // one branch assigns.
                var textValue = value as string;

                if (!string.IsNullOrEmpty(textValue))
                {
                    dataItem.ItemType = DataItemType.Text;
                    dataItem.Value = textValue;
                }

                dataItems.Add(dataItem);
            }

            return dataItems;
        }

        /// <summary>
        /// Visits the given <see cref="NamedValueProvider"/> and accepts its <see cref="NamedValueProvider.ValueProvider"/> value visitor.
        /// </summary>
        /// <param name="carbonObject">The <see cref="NamedValueProvider"/> to visit.</param>
        /// <returns>The value based on its visit to the <see cref="NamedValueProvider.ValueProvider"/>.</returns>
        /// <exception cref="ArgumentNullException">If the given argument is <c>null</c>.</exception>
        public override object Visit(NamedValueProvider carbonObject)
        {
            Validate.Argument(carbonObject).IsNotNull(nameof(carbonObject));

            var value = carbonObject.ValueProvider.Accept(this);
            return value;
        }

        /// <summary>
        /// Visits the given <see cref="WorkflowInitiationParameterValueProvider"/> and returns the corresponding value for the
        /// <see cref="WorkflowInitiationParameter.ParameterName"/> from the <see cref="WorkflowInstance.InputParameters"/>.
        /// </summary>
        /// <param name="carbonObject">The <see cref="WorkflowInitiationParameterValueProvider"/> to visit.</param>
        /// <returns>The workflow initiation parameter value for the specified parameter name if available; otherwise <c>null</c>.</returns>
        /// <exception cref="ArgumentNullException">If the given argument is <c>null</c>.</exception>
        public override object Visit(WorkflowInitiationParameterValueProvider carbonObject)
        {
            Validate.Argument(carbonObject).IsNotNull(nameof(carbonObject));

            var key = carbonObject.WorkflowInitiationParameter.ParameterName;

            // An explicit input parameter always wins over the default declared by the initiation
            // workflow, even when its value is null or empty.
            if (_instance.InputParameters.ContainsKey(key))
            {
                var value = _instance.InputParameters[key];
                return value;
            }

            foreach (var ip in _instance.InitiationWorkflow.WorkflowInitiationParameters)
            {
                // Defaults are matched by Name while input parameters are keyed by ParameterName;
                // an empty default is treated as absent and yields null.
                if (ip.Name == carbonObject.WorkflowInitiationParameter.Name && !string.IsNullOrEmpty(ip.DefaultValue))
                {
                    return ip.DefaultValue;
                }
            }

            return null;
        }

        /// <summary>
        /// Visits the given <see cref="ConstantByteValueProvider"/> and returns its Value.
        /// </summary>
        /// <param name="carbonObject">The <see cref="ConstantByteValueProvider"/> to visit.</param>
        /// <returns>
        /// The object representing the Value.
        /// </returns>
        /// <exception cref="ArgumentNullException">If the given argument is <c>null</c>.</exception>
        public override object Visit(ConstantByteValueProvider carbonObject)
        {
            Validate.Argument(carbonObject).IsNotNull(nameof(carbonObject));

            byte value = carbonObject.Value;

            return value;
        }

        /// <summary>
        /// Visits the given <see cref="ConstantDoubleValueProvider"/> and returns its Value.
        /// </summary>
        /// <param name="carbonObject">The <see cref="ConstantDoubleValueProvider"/> to visit.</param>
        /// <returns>
        /// The object representing the Value.
        /// </returns>
        /// <exception cref="ArgumentNullException">If the given argument is <c>null</c>.</exception>
        public override object Visit(ConstantDoubleValueProvider carbonObject)
        {
            Validate.Argument(carbonObject).IsNotNull(nameof(carbonObject));

            double value = carbonObject.Value;

            return value;
        }

        /// <summary>
        /// Visits the given <see cref="ConstantIntegerValueProvider"/> and returns its Value.
        /// </summary>
        /// <param name="carbonObject">The <see cref="ConstantIntegerValueProvider"/> to visit.</param>
        /// <returns>
        /// The object representing the Value.
        /// </returns>
        /// <exception cref="ArgumentNullException">If the given argument is <c>null</c>.</exception>
        public override object Visit(ConstantIntegerValueProvider carbonObject)
        {
            Validate.Argument(carbonObject).IsNotNull(nameof(carbonObject));

            int value = carbonObject.Value;

            return value;
        }

        /// <summary>
        /// Visits the given <see cref="VehicleIdentificationValueProvider"/> and returns the corresponding <see cref="VehicleIdentificationValue"/>.
        /// </summary>
        /// <param name="carbonObject">The <see cref="VehicleIdentificationValueProvider"/> to visit.</param>
        /// <returns>The value based on the Vehicle Identification. The Data Type of the value depends on <see cref="VehicleIdentificationValue"/>.</returns>
        /// <exception cref="ArgumentNullException">If the given argument is <c>null</c>.</exception>
        public override object Visit(VehicleIdentificationValueProvider carbonObject)
        {
            Validate.Argument(carbonObject).IsNotNull(nameof(carbonObject));

            var dataInstance = GetDataInstance(carbonObject.VehicleIdentificationDataItem.Name);
            // The cast throws if the item holds another type; a missing instance or null value
            // yields null.
            var vehicleIdentificationData = (VehicleIdentificationData)dataInstance?.Value;

            if (vehicleIdentificationData == null)
            {
                return null;
            }

            switch (carbonObject.ValueSelector)
            {
                case VehicleIdentificationValue.LicensePlateNumber:
                    {
                        // A missing identification flag counts as not possible. An entered plate
                        // takes precedence over the scanned licence disk plate.
                        if (vehicleIdentificationData.IsIdentificationPossible.HasValue && vehicleIdentificationData.IsIdentificationPossible.Value)
                        {
                            var licensePlateNumber = string.IsNullOrEmpty(vehicleIdentificationData.EnteredLicensePlateNumber) ? vehicleIdentificationData.LicenseDisk?.LicensePlateNumber : vehicleIdentificationData.EnteredLicensePlateNumber;

                            if (carbonObject.Normalize)
                            {
                                licensePlateNumber = licensePlateNumber.ToNormalized();
                            }

                            return licensePlateNumber;
                        }

                        // When identification was not possible, a status text is returned in place
                        // of the plate number.
                        var identificationStatus = vehicleIdentificationData.IsBurnout.HasValue && vehicleIdentificationData.IsBurnout.Value ? "Burnout" : "Unidentified";

                        if (carbonObject.Normalize)
                        {
                            identificationStatus = identificationStatus.ToNormalized();
                        }

                        return identificationStatus;
                    }
                case VehicleIdentificationValue.Vin:
                    {
                        // The entered VIN takes precedence; the scanned disk VIN is used only when
                        // nothing was entered.
                        var vin = string.IsNullOrEmpty(vehicleIdentificationData.EnteredVin) ? vehicleIdentificationData.LicenseDisk?.Vin : vehicleIdentificationData.EnteredVin;

                        if (carbonObject.Normalize)
                        {
                            vin = vin.ToNormalized();
                        }

                        return vin;
                    }
                case VehicleIdentificationValue.LicensePlateNumberScanned:
                {
                    var licensePlateNumber = vehicleIdentificationData.LicenseDisk?.LicensePlateNumber;

                    if (carbonObject.Normalize)
                    {
                        licensePlateNumber = licensePlateNumber.ToNormalized();
                    }

                    return licensePlateNumber;
                }
                case VehicleIdentificationValue.LicensePlateNumberEntered:
                {
                    var enteredLicensePlateNumber = vehicleIdentificationData.EnteredLicensePlateNumber;

                    if (carbonObject.Normalize)
                    {
                        enteredLicensePlateNumber = enteredLicensePlateNumber.ToNormalized();
                    }

                    return enteredLicensePlateNumber;
                }
                case VehicleIdentificationValue.VinScanned:
                {
                    var vin = vehicleIdentificationData.LicenseDisk?.Vin;

                    if (carbonObject.Normalize)
                    {
                        vin = vin.ToNormalized();
                    }

                    return vin;
                }
                case VehicleIdentificationValue.VinEntered:
                {
                    var enteredVin = vehicleIdentificationData.EnteredVin;

                    if (carbonObject.Normalize)
                    {
                        enteredVin = enteredVin.ToNormalized();
                    }

                    return enteredVin;
                }
                case VehicleIdentificationValue.RawScanned:
                {
                    var rawData = vehicleIdentificationData.LicenseDisk?.RawData;

                    if (carbonObject.Normalize)
                    {
                        rawData = rawData.ToNormalized();
                    }

                    return rawData;
                }
                case VehicleIdentificationValue.LicenseDiskAvailable:
                    {
                        if (!vehicleIdentificationData.IsLicenseDiskAvailable.HasValue)
                        {
                            return null;
                        }

                        var isLicenseDiskAvailable = vehicleIdentificationData.IsLicenseDiskAvailable.Value;

                        // Without ConvertToString the boxed bool is returned; Normalize only
                        // applies to the string form.
                        if (!carbonObject.ConvertToString)
                        {
                            return isLicenseDiskAvailable;
                        }

                        if (carbonObject.Normalize)
                        {
                            return isLicenseDiskAvailable.ToString().ToNormalized();
                        }

                        return isLicenseDiskAvailable.ToString();
                    }
                case VehicleIdentificationValue.LicenseDiskScannedDetailsCorrect:
                    {
                        if (!vehicleIdentificationData.IsLicenseDiskDetailCorrect.HasValue)
                        {
                            return null;
                        }

                        var isLicenseDiskDetailCorrect = vehicleIdentificationData.IsLicenseDiskDetailCorrect.Value;

                        if (!carbonObject.ConvertToString)
                        {
                            return isLicenseDiskDetailCorrect;
                        }

                        if (carbonObject.Normalize)
                        {
                            return isLicenseDiskDetailCorrect.ToString().ToNormalized();
                        }

                        return isLicenseDiskDetailCorrect.ToString();
                    }
                case VehicleIdentificationValue.Burnout:
                    {
                        if (!vehicleIdentificationData.IsBurnout.HasValue)
                        {
                            return null;
                        }

                        var isBurnout = vehicleIdentificationData.IsBurnout.Value;

                        if (!carbonObject.ConvertToString)
                        {
                            return isBurnout;
                        }

                        if (carbonObject.Normalize)
                        {
                            return isBurnout.ToString().ToNormalized();
                        }

                        return isBurnout.ToString();
                    }
                case VehicleIdentificationValue.Reference:
                    {
                        var referenceNumber = vehicleIdentificationData.Reference;

                        if (carbonObject.Normalize)
                        {
                            referenceNumber = referenceNumber.ToNormalized();
                        }

                        return referenceNumber;
                    }
                // Any selector value not handled above throws.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
