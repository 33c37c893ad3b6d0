/*
 * Resolves value-provider objects to concrete values for one running workflow instance by visiting
 * each provider type and returning what it yields as an object. Composite providers (formatted,
 * concatenated, named, conditional and the request builder) recurse through Accept with this same
 * visitor, so nested providers see the same instance and the same current-step flag. Name lookups
 * go through GetDataInstance, which hands that flag to the workflow instance, while the
 * regular-expression provider scans every step's data instances itself. Absent data mostly yields
 * null rather than an error, while the claim provider always throws.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Beryllium.Text;
using CalveTor.Carbon.Data;
using CalveTor.Potassium.Data;
using DataItemType = CalveTor.Potassium.Data.DataItemType;
using InitiationDataItem = CalveTor.Potassium.Data.InitiationDataItem;
using WorkflowRequest = CalveTor.Potassium.Data.WorkflowRequest;

#endregion Usings

namespace CalveTor.Carbon
{
	public class ValueProviderVisitor : CarbonVisitor<object>
	{
		private readonly WorkflowInstance _instance;
		/// <summary>
		/// Passed unchanged to the workflow instance's lookup in GetDataInstance; the
		/// regular-expression scan does not consult it.
		/// </summary>
		private readonly bool _doNotIncludeCurrentStep;

		public ValueProviderVisitor(WorkflowInstance instance, bool doNotIncludeCurrentStep = false)
		{
			_instance = instance;
			_doNotIncludeCurrentStep = doNotIncludeCurrentStep;
		}

		public override object Visit(ConstantTextValueProvider carbonObject)
		{
			// Argument validation.
			Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull();

			return carbonObject.Value;
		}

		public override object Visit(FormattedTextValueProvider carbonObject)
		{
			// Argument validation.
			Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull();

			var arguments = new List<object>();
			// Sub-providers are ordered by Index, not by collection order, so with indices 2 and 1
			// and format "{0}-{1}" the value of index 1 comes first.
			foreach (var valueProvider in carbonObject.ValueProviders.OrderBy(d => d.Index))
			{
				arguments.Add(valueProvider.Accept(this));
			}
			// Invariant culture keeps numbers independent of the thread culture, so a double 1.5
			// always renders as "1.5"; a null argument renders as empty, and a placeholder beyond
			// the argument count throws FormatException.
			return string.Format(CultureInfo.InvariantCulture, carbonObject.Format, arguments.ToArray());
		}

		public override object Visit(ConcatenatedTextValueProvider carbonObject)
		{
			// Argument validation.
			Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull();

			var builder = new StringBuilder();
			foreach (var valueProvider in carbonObject.ValueProviders.OrderBy(d => d.Index))
			{
				// StringBuilder.Append(object) adds nothing for null, so a sub-provider with no
				// value simply drops out of the concatenation.
				builder.Append(valueProvider.Accept(this));
			}
			return builder.ToString();
		}

		public override object Visit(DataItemValueProvider carbonObject)
		{
			// Argument validation.
			Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull();

			// Get data instance. If it is not found, just return null.
			var dataInstance = GetDataInstance(carbonObject.DataItem.Name);
			// No data instance under that name means there is nothing to convert.
			if (dataInstance == null)
			{
				return null;
			}

			// The data item's own Accept picks the typed conversion, which is given the provider's
			// string-conversion and normalization flags.
			var visitor = new DataItemValueProviderVisitor(dataInstance, carbonObject.ConvertToString, carbonObject.Normalize);
			return carbonObject.DataItem.Accept(visitor);
		}

		public override object Visit(DataItemHasValueProvider carbonObject)
		{
			// Argument validation.
			Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull();

			// Get data instance.
			var dataInstance = GetDataInstance(carbonObject.DataItem.Name);

			// Check if it has a value object.
			if (dataInstance?.Value != null || !string.IsNullOrEmpty(dataInstance?.Value as string))
			{
				// Any non-null value gives "Yes", including an empty string; a missing instance or
				// a null value gives "No".
				return "Yes";
			}
			return "No";
		}

		public override object Visit(RegularExpressionDataItemValueProvider carbonObject)
		{
			// Argument validation.
			Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull();

			// Stays null when no step holds a data item with the requested name.
			var result = (string) null;

			// This data item is not resolved by ID but by name, therefore the GetDataInstance method is not used here.
			foreach (var stepInstance in _instance.StepInstances)
			{
				// Steps and their data instances are scanned in order; the first same-name value
				// that matches wins, and a non-matching value is replaced by the next same-name
				// value found.
				foreach (var dataInstance in stepInstance.DataInstances)
				{
					if (dataInstance.Data.Name == carbonObject.DataItem.Name)
					{
						// A non-null value that is not a string makes this cast throw
						// InvalidCastException.
						result = (string)dataInstance.Value;

						// If a value is found, apply the regular expression.
						if (!string.IsNullOrEmpty(result))
						{
							var match = Regex.Match(result, carbonObject.RegularExpression);
							if (match.Success)
							{
								// An empty GroupName takes group 0, the whole match; a named group
								// that does not exist or did not match gives an empty string. For
								// example, pattern (?<n>\d+) with group "n" on "AB12" gives "12".
								result = !string.IsNullOrEmpty(carbonObject.GroupName) ? match.Groups[carbonObject.GroupName].Value : match.Groups[0].Value;

								if (carbonObject.Normalize)
								{
									result = result.ToNormalized();
								}

								return result;
							}
						}
					}
				}
			}

			// When the method gets to this point, the regex didn't match anything.
			if (carbonObject.Normalize)
			{
				// Here result is the last same-name value examined, or null, untouched by the
				// regex; values "abc" then "def" with pattern \d return "def", normalized when
				// requested.
				result = result.ToNormalized();
			}
			return result;
		}

		public override object Visit(ClaimValueProvider carbonObject)
		{
			// Always throws, so a subclass must override this to evaluate claim providers.
			throw new NotImplementedException("This has to be overridden since accessing the claim data might be platform/endpoint specific.");
		}

		public override object Visit(ConditionalValueProvider carbonObject)
		{
			// Argument validation.
			Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull();

			var condition = false;

			// Get data instance.
			var dataInstance = GetDataInstance(carbonObject.BooleanDataItem.Name);

			// A missing instance or null value leaves condition false and selects the false
			// branch; a non-bool value makes the unboxing cast throw.
			if (dataInstance?.Value != null)
			{
				condition = (bool) dataInstance.Value;
			}

			// Only the selected branch's provider is evaluated.
			return (condition ? carbonObject.TrueValueProviderReference.ValueProvider : carbonObject.FalseValueProviderReference.ValueProvider).Accept(this);
		}

		/// <summary>
		/// Callers treat a null result as "no such data item".
		/// </summary>
		private DataInstance GetDataInstance(string dataItemName)
		{
			return _instance.GetDataInstance(dataItemName, _doNotIncludeCurrentStep);
		}

		public override object Visit(SodiumWorkflowRequestValueProvider carbonObject)
		{
			// Unlike the other visits, this returns a whole WorkflowRequest rather than a scalar.
			return BuildWorkflowRequest(carbonObject);
		}

		[Obsolete("Builds the request of Sodium, which is no longer served.")]
		private WorkflowRequest BuildWorkflowRequest(SodiumWorkflowRequestValueProvider carbonObject)
		{
			// DataItems evaluates the nested named providers with this visitor, so their lookups
			// use the same instance and flag.
			var initialWorkflowRequest = new WorkflowRequest
			{
				SodiumDomainId = carbonObject.SodiumDomainId,
				DataViewReferencerName = carbonObject.DataViewReferencerName,
				WorkflowInitiationName = carbonObject.WorkflowInitiationName,
				DataItems = GetInitiationDataItems(carbonObject),
				DataViewItemNames = GetDataViewItemNames(carbonObject)
			};
			return initialWorkflowRequest;
		}

		private static List<string> GetDataViewItemNames(SodiumWorkflowRequestValueProvider carbonObject)
		{
			var dataViewItemNames = new List<string>();
			// Copies only ItemName of each entry, keeping source order.
			foreach (var dataViewItemName in carbonObject.DataViewItemNames)
			{
				dataViewItemNames.Add(dataViewItemName.ItemName);
			}

			return dataViewItemNames;
		}

		[Obsolete("Builds the request of Sodium, which is no longer served.")]
		private List<InitiationDataItem> GetInitiationDataItems(SodiumWorkflowRequestValueProvider carbonObject)
		{
			var initiationDataItems = new List<InitiationDataItem>();
			foreach (var namedValueProvider in carbonObject.DataItemValueProviders)
			{
				// Goes through Visit(NamedValueProvider), which unwraps to the inner provider; the
				// name is only used for the request item.
				var value = namedValueProvider.Accept(this);

				var initiationDataItem = new InitiationDataItem
				{
					Name = namedValueProvider.Name,
				};

				// Only Guid and non-empty string results set ItemType and Value; null, empty
				// strings, numbers or booleans leave an item carrying just its Name, e.g. an
				// integer 5 produces a name-only item.
				if (value is Guid guid)
				{
					initiationDataItem.ItemType = DataItemType.GuidDataItem;
					initiationDataItem.Value = guid;
				}

				if (value is string s && !string.IsNullOrEmpty(s))
				{
					initiationDataItem.ItemType = DataItemType.TextDataItem;
					initiationDataItem.Value = s;
				}

				initiationDataItems.Add(initiationDataItem);
			}

			return initiationDataItems;
		}

		public override object Visit(NamedValueProvider carbonObject)
		{
			// Argument validation.
			Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull();

			// A named provider is transparent here; its name matters only when building request
			// items.
			return carbonObject.ValueProvider.Accept(this);
		}

		public override object Visit(WorkflowInitiationParameterValueProvider carbonObject)
		{
			// Argument validation.
			Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull();

			var parameterName = carbonObject.WorkflowInitiationParameter.ParameterName;
			// A supplied input parameter wins even when its stored value is null.
			if (_instance.InputParameters.ContainsKey(parameterName))
			{
				return _instance.InputParameters[parameterName];
			}

			// Otherwise, find default value from initiation.
			foreach (var workflowInitiationParameter in _instance.InitiationWorkflow.WorkflowInitiationParameters)
			{
				// The fallback matches on Name rather than ParameterName, skips empty defaults,
				// and returns the first non-empty default as a string.
				if (workflowInitiationParameter.Name == carbonObject.WorkflowInitiationParameter.Name &&
				    !string.IsNullOrEmpty(workflowInitiationParameter.DefaultValue))
				{
					return workflowInitiationParameter.DefaultValue;
				}
			}

			// Finally, just return null.
			return null;
		}

		public override object Visit(ConstantByteValueProvider carbonObject)
		{
			// Argument validation.
			Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull();

			// Constant providers return their stored value boxed as its own type, with no
			// conversion or normalization.
			return carbonObject.Value;
		}

		public override object Visit(ConstantDoubleValueProvider carbonObject)
		{
			// Argument validation.
			Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull();

			return carbonObject.Value;
		}

		public override object Visit(ConstantIntegerValueProvider carbonObject)
		{
			// Argument validation.
			Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull();

			return carbonObject.Value;
		}

		public override object Visit(VehicleIdentificationValueProvider carbonObject)
		{
			// Argument validation.
			Validate.Argument(carbonObject, nameof(carbonObject)).IsNotNull();

			// Try to get data instance.
			var dataInstance = GetDataInstance(carbonObject.VehicleIdentificationDataItem.Name);

			// If data instance was not resolved, there is no value to use.
			if (dataInstance == null)
			{
				// No data instance means there is no vehicle identification to read.
				return null;
			}

			// Cast object representing value.
			var vehicleIdentificationData = (VehicleIdentificationData) dataInstance.Value;

			// Again, in case vehicle identification data is not available, return null.
			if (vehicleIdentificationData == null)
			{
				// A value of another type fails the cast above with InvalidCastException before
				// reaching here.
				return null;
			}

			// Determine the actual value.
			switch (carbonObject.ValueSelector)
			{
				case VehicleIdentificationValue.LicensePlateNumber:
					// A null IsIdentificationPossible counts as not possible; otherwise the
					// entered plate is preferred, so entered "" and a disk plate "ABC123" give
					// "ABC123", and null when there is no disk.
					if (vehicleIdentificationData.IsIdentificationPossible == true)
					{
						// Fetch the value.
						var result = string.IsNullOrEmpty(vehicleIdentificationData.EnteredLicensePlateNumber) ? vehicleIdentificationData.LicenseDisk?.LicensePlateNumber : vehicleIdentificationData.EnteredLicensePlateNumber;

						// Normalize value in case we need to.
						if (carbonObject.Normalize)
						{
							result = result.ToNormalized();
						}
						return result;
					}
					else
					{
						// Determine unidentifiable string.
						string unidentifiableString;
						// A null IsBurnout counts as not a burnout and yields "Unidentified".
						if (vehicleIdentificationData.IsBurnout == true)
						{
							unidentifiableString = "Burnout";
						}
						else
						{
							unidentifiableString = "Unidentified";
						}

						// Normalize value in case we need to.
						if (carbonObject.Normalize)
						{
							unidentifiableString = unidentifiableString.ToNormalized();
						}
						return unidentifiableString;
					}
				// Same entered-first rule as the plate number: an empty entered VIN falls back to
				// the license disk VIN.
				case VehicleIdentificationValue.Vin:
					// Fetch the value.
					var vin = string.IsNullOrEmpty(vehicleIdentificationData.EnteredVin) ? vehicleIdentificationData.LicenseDisk?.Vin : vehicleIdentificationData.EnteredVin;

					// Normalize value in case we need to.
					if (carbonObject.Normalize)
					{
						vin = vin.ToNormalized();
					}
					return vin;
				// Reads only the scanned disk, so this is null when no license disk is present.
				case VehicleIdentificationValue.LicensePlateNumberScanned:
					var scannedLicensePlateNumber = vehicleIdentificationData.LicenseDisk?.LicensePlateNumber;
					if (carbonObject.Normalize)
					{
						scannedLicensePlateNumber = scannedLicensePlateNumber.ToNormalized();
					}
					return scannedLicensePlateNumber;
				// Entered value only, with no fallback to the scanned disk.
				case VehicleIdentificationValue.LicensePlateNumberEntered:
					var enteredLicensePlateNumber = vehicleIdentificationData.EnteredLicensePlateNumber;

					// Normalize value in case we need to.
					if (carbonObject.Normalize)
					{
						enteredLicensePlateNumber = enteredLicensePlateNumber.ToNormalized();
					}
					return enteredLicensePlateNumber;
				case VehicleIdentificationValue.VinScanned:
					var scannedVin = vehicleIdentificationData.LicenseDisk?.Vin;
					if (carbonObject.Normalize)
					{
						scannedVin = scannedVin.ToNormalized();
					}
					return scannedVin;
				case VehicleIdentificationValue.VinEntered:
					var enteredVin = vehicleIdentificationData.EnteredVin;
					if (carbonObject.Normalize)
					{
						enteredVin = enteredVin.ToNormalized();
					}
					return enteredVin;
				case VehicleIdentificationValue.RawScanned:
					var rawData = vehicleIdentificationData.LicenseDisk?.RawData;
					if (carbonObject.Normalize)
					{
						rawData = rawData.ToNormalized();
					}
					return rawData;
				// Unknown (null) gives null; with ConvertToString the bool renders as "True" or
				// "False", normalized on request, otherwise it is returned boxed.
				case VehicleIdentificationValue.LicenseDiskAvailable:
					if (vehicleIdentificationData.IsLicenseDiskAvailable.HasValue)
					{
						// determine if we need to convert it to a string
						var isLicenseDiskAvailable = vehicleIdentificationData.IsLicenseDiskAvailable.Value;

						if (carbonObject.ConvertToString)
						{
							return carbonObject.Normalize ? isLicenseDiskAvailable.ToString().ToNormalized() : isLicenseDiskAvailable.ToString();
						}
						else
						{
							return isLicenseDiskAvailable;
						}
					}
					else
					{
						return null;
					}
				// Same three-way result as the license-disk-available case.
				case VehicleIdentificationValue.LicenseDiskScannedDetailsCorrect:
					if (vehicleIdentificationData.IsLicenseDiskDetailCorrect.HasValue)
					{
						// determine if we need to convert it to a string
						var isLicenseDiskDetailCorrect = vehicleIdentificationData.IsLicenseDiskDetailCorrect.Value;

						if (carbonObject.ConvertToString)
						{
							return carbonObject.Normalize ? isLicenseDiskDetailCorrect.ToString().ToNormalized() : isLicenseDiskDetailCorrect.ToString();
						}
						else
						{
							return isLicenseDiskDetailCorrect;
						}
					}
					else
					{
						return null;
					}
				// Same three-way result as the license-disk-available case.
				case VehicleIdentificationValue.Burnout:
					if (vehicleIdentificationData.IsBurnout.HasValue)
					{
						// determine if we need to convert it to a string
						var isBurnout = vehicleIdentificationData.IsBurnout.Value;

						if (carbonObject.ConvertToString)
						{
							return carbonObject.Normalize ? isBurnout.ToString().ToNormalized() : isBurnout.ToString();
						}
						else
						{
							return isBurnout;
						}
					}
					else
					{
						return null;
					}
				case VehicleIdentificationValue.Reference:
					var reference = vehicleIdentificationData.Reference;
					if (carbonObject.Normalize)
					{
						reference = reference.ToNormalized();
					}
					return reference;
				default:
					// A selector value without a case here throws instead of returning null.
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
