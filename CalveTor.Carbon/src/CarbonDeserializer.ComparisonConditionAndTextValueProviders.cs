/*
 * Builds comparison conditions and value provider objects from Carbon XML elements.
 * LoadComparisonCondition reads its attributes and passes each nested provider element to
 * LoadValueProvider, which picks a kind-specific loader by element local name; the
 * concatenated-text loader calls back into LoadValueProvider for its parts, so providers can nest
 * to any depth. Attributes and elements are matched by local name only, so XML namespaces are
 * ignored. Data item references cannot be resolved while the tree is still being read, so the data
 * item loaders store ids and names and add a closure to loadActions, which the caller must later
 * run against the finished CarbonModel.
 */
namespace CalveTor.Carbon
{
	using CalveTor.Carbon;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;
	using global::System.Diagnostics.CodeAnalysis;

	/// <summary>
	///  Represents a deserializer for Carbon XML documents.
	/// </summary>
	public sealed partial class CarbonDeserializer
	{

		/// <summary>
		///  Loads an XML description of an ComparisonCondition.
		/// </summary>
		/// <param name="element">The XML element that represents the ComparisonCondition.</param>
		/// <param name="loadActions">A list of actions that resolve any inter-element references.</param>
		/// <returns>A ComparisonCondition whose state is loaded from the XML element.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="Generated code.")]
		private global::CalveTor.Carbon.ComparisonCondition LoadComparisonCondition(global::System.Xml.Linq.XElement element, List<Action<global::CalveTor.Carbon.CarbonModel>> loadActions) {
			var resultComparisonCondition = new global::CalveTor.Carbon.ComparisonCondition();
			// Id is required: Single throws InvalidOperationException when no attribute has this
			// local name, or when two attributes in different namespaces share it, and Guid.Parse
			// throws FormatException on malformed text.
			resultComparisonCondition.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
			// The query is lazy, so Enum.Parse runs once during Count and again during Single.
			// This overload is case-sensitive and also accepts numeric strings, including numbers
			// that match no named member; unknown names throw ArgumentException.
			var resultComparisonConditionOperator = element.Attributes().Where(a => a.Name.LocalName == "operator").Select(a => (global::CalveTor.Carbon.ComparisonOperator)Enum.Parse(typeof(global::CalveTor.Carbon.ComparisonOperator), a.Value));
			// A missing operator attribute means Equals. The assignment after the blank lines is
			// the body of the else branch.
			if(resultComparisonConditionOperator.Count() == 0)
				resultComparisonCondition.Operator = global::CalveTor.Carbon.ComparisonOperator.Equals;
			else
				
			resultComparisonCondition.Operator = resultComparisonConditionOperator.Single();
			// bool.Parse accepts "true" or "false" in any letter case, with surrounding
			// whitespace, but throws FormatException on forms such as "1" or "yes"; an absent
			// attribute gives false.
			var resultComparisonConditionNegateAnswer = element.Attributes().Where(a => a.Name.LocalName == "negateAnswer").Select(a => bool.Parse(a.Value));
			if(resultComparisonConditionNegateAnswer.Count() == 0)
				resultComparisonCondition.NegateAnswer = false;
			else
				
			resultComparisonCondition.NegateAnswer = resultComparisonConditionNegateAnswer.Single();
			var resultComparisonConditionLeftValueProviderList = new List<global::CalveTor.Carbon.ValueProvider>();
			// The provider sits two levels down, as leftValueProvider, then
			// comparisonConditionHasLeftValueProvider, then the provider element itself, and every
			// element at that depth is loaded. An element whose name LoadValueProvider does not
			// recognise yields null, and the null is still added to the list.
			foreach(var resultElementLeftValueProvider in element.Elements().Where(e => e.Name.LocalName == "leftValueProvider").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "comparisonConditionHasLeftValueProvider").SelectMany(e => e.Elements())) {
				var resultValueProvider = LoadValueProvider(resultElementLeftValueProvider, loadActions);
				resultComparisonConditionLeftValueProviderList.Add(resultValueProvider);
			}

			// SingleOrDefault leaves the side null when no provider element was found, assigns the
			// one provider when exactly one was found, and throws InvalidOperationException when
			// the wrapper holds two or more.
			resultComparisonCondition.LeftValueProvider = resultComparisonConditionLeftValueProviderList.SingleOrDefault();
			var resultComparisonConditionRightValueProviderList = new List<global::CalveTor.Carbon.ValueProvider>();
			// Same path as the left side, but through rightValueProvider and
			// comparisonConditionHasRightValueProvider.
			foreach(var resultElementRightValueProvider in element.Elements().Where(e => e.Name.LocalName == "rightValueProvider").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "comparisonConditionHasRightValueProvider").SelectMany(e => e.Elements())) {
				var resultValueProvider = LoadValueProvider(resultElementRightValueProvider, loadActions);
				resultComparisonConditionRightValueProviderList.Add(resultValueProvider);
			}

			// As on the left side, zero providers give null and more than one throw.
			resultComparisonCondition.RightValueProvider = resultComparisonConditionRightValueProviderList.SingleOrDefault();
			return resultComparisonCondition;

		}
		
		/// <summary>
		///  Loads an XML description of any kind of ValueProvider.
		/// </summary>
		/// <param name="element">The XML element that represents the ValueProvider.</param>
		/// <param name="loadActions">A list of actions that resolve any inter-element references.</param>
		/// <returns>An instance of any kind of ValueProvider whose state is loaded from the XML element, or null if the element describes an unknown kind of value provider.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="Generated code.")]
		private global::CalveTor.Carbon.ValueProvider LoadValueProvider(global::System.Xml.Linq.XElement element, List<Action<global::CalveTor.Carbon.CarbonModel>> loadActions) {
			// Dispatch compares the local name with ordinal, case-sensitive string equality, so
			// "ConstantTextValueProvider" with a capital C matches nothing.
			var name = element.Name.LocalName;
			// Stays null unless one of the name checks below matches, which callers see as an
			// unrecognised provider kind.
			global::CalveTor.Carbon.ValueProvider result = null;
			// The checks are separate ifs rather than else-ifs, but every literal is distinct, so
			// at most one loader runs for a given element.
			if(name == "concatenatedTextValueProvider")
				result = LoadConcatenatedTextValueProvider(element, loadActions);

			if(name == "constantTextValueProvider")
				result = LoadConstantTextValueProvider(element, loadActions);

			if(name == "dataItemValueProvider")
				result = LoadDataItemValueProvider(element, loadActions);

			if(name == "regularExpressionDataItemValueProvider")
				result = LoadRegularExpressionDataItemValueProvider(element, loadActions);

			if(name == "formattedTextValueProvider")
				result = LoadFormattedTextValueProvider(element, loadActions);

			if(name == "dataItemHasValueProvider")
				result = LoadDataItemHasValueProvider(element, loadActions);

			if(name == "claimValueProvider")
				result = LoadClaimValueProvider(element, loadActions);

			if(name == "conditionalValueProvider")
				result = LoadConditionalValueProvider(element, loadActions);

			if(name == "sodiumWorkflowRequestValueProvider")
				result = LoadSodiumWorkflowRequestValueProvider(element, loadActions);

			if(name == "namedValueProvider")
				result = LoadNamedValueProvider(element, loadActions);

			if(name == "workflowInitiationParameterValueProvider")
				result = LoadWorkflowInitiationParameterValueProvider(element, loadActions);

			if(name == "constantIntegerValueProvider")
				result = LoadConstantIntegerValueProvider(element, loadActions);

			if(name == "constantByteValueProvider")
				result = LoadConstantByteValueProvider(element, loadActions);

			if(name == "constantDoubleValueProvider")
				result = LoadConstantDoubleValueProvider(element, loadActions);

			if(name == "vehicleIdentificationValueProvider")
				result = LoadVehicleIdentificationValueProvider(element, loadActions);
					// Returns null for any name not listed above, with no exception; callers such
					// as the list loaders store that null as is.
					return result;
		}

		/// <summary>
		///  Loads an XML description of an ConcatenatedTextValueProvider.
		/// </summary>
		/// <param name="element">The XML element that represents the ConcatenatedTextValueProvider.</param>
		/// <param name="loadActions">A list of actions that resolve any inter-element references.</param>
		/// <returns>A ConcatenatedTextValueProvider whose state is loaded from the XML element.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="Generated code.")]
		private global::CalveTor.Carbon.ConcatenatedTextValueProvider LoadConcatenatedTextValueProvider(global::System.Xml.Linq.XElement element, List<Action<global::CalveTor.Carbon.CarbonModel>> loadActions) {
			var resultConcatenatedTextValueProvider = new global::CalveTor.Carbon.ConcatenatedTextValueProvider();
			resultConcatenatedTextValueProvider.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
			// The index attribute is parsed with int.Parse under the current culture; non-numeric
			// text throws FormatException and values beyond the Int32 range throw
			// OverflowException.
			var resultConcatenatedTextValueProviderIndex = element.Attributes().Where(a => a.Name.LocalName == "index").Select(a => int.Parse(a.Value));
			// A missing index gives 0.
			if(resultConcatenatedTextValueProviderIndex.Count() == 0)
				resultConcatenatedTextValueProvider.Index = 0;
			else
				
			resultConcatenatedTextValueProvider.Index = resultConcatenatedTextValueProviderIndex.Single();
			var resultConcatenatedTextValueProviderValueProvidersList = new List<global::CalveTor.Carbon.ValueProvider>();
			// Parts are read from valueProviders, then
			// concatenatedTextValueProviderHasValueProviders, then each child element, in document
			// order. Each part goes back through LoadValueProvider, so a concatenated provider may
			// contain further concatenated providers.
			foreach(var resultElementValueProview in element.Elements().Where(e => e.Name.LocalName == "valueProviders").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "concatenatedTextValueProviderHasValueProviders").SelectMany(e => e.Elements())) {
				var resultValueProvider = LoadValueProvider(resultElementValueProview, loadActions);
				resultConcatenatedTextValueProviderValueProvidersList.Add(resultValueProvider);
			}

			// The list is assigned directly, which keeps document order, keeps null entries for
			// unrecognised kinds, and gives an empty list, not null, when there are no parts.
			resultConcatenatedTextValueProvider.ValueProviders = resultConcatenatedTextValueProviderValueProvidersList;
			return resultConcatenatedTextValueProvider;

		}
		
		/// <summary>
		///  Loads an XML description of an ConstantTextValueProvider.
		/// </summary>
		/// <param name="element">The XML element that represents the ConstantTextValueProvider.</param>
		/// <param name="loadActions">A list of actions that resolve any inter-element references.</param>
		/// <returns>A ConstantTextValueProvider whose state is loaded from the XML element.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="Generated code.")]
		private global::CalveTor.Carbon.ConstantTextValueProvider LoadConstantTextValueProvider(global::System.Xml.Linq.XElement element, List<Action<global::CalveTor.Carbon.CarbonModel>> loadActions) {
			var resultConstantTextValueProvider = new global::CalveTor.Carbon.ConstantTextValueProvider();
			resultConstantTextValueProvider.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
			// The value is taken as raw attribute text with no parsing or trimming.
			var resultConstantTextValueProviderValue = element.Attributes().Where(a => a.Name.LocalName == "value").Select(a => a.Value);
			// A missing value attribute leaves Value null, so callers must be able to tell a
			// missing value from a present one.
			if(resultConstantTextValueProviderValue.Count() == 0)
				resultConstantTextValueProvider.Value = default(string);
			else
				
			resultConstantTextValueProvider.Value = resultConstantTextValueProviderValue.Single();
			// Index follows the same rule as the other loaders: absent gives 0, and non-integer
			// text throws.
			var resultConstantTextValueProviderIndex = element.Attributes().Where(a => a.Name.LocalName == "index").Select(a => int.Parse(a.Value));
			if(resultConstantTextValueProviderIndex.Count() == 0)
				resultConstantTextValueProvider.Index = 0;
			else
				
			resultConstantTextValueProvider.Index = resultConstantTextValueProviderIndex.Single();
			return resultConstantTextValueProvider;

		}
		
		/// <summary>
		///  Loads an XML description of an DataItemValueProvider.
		/// </summary>
		/// <param name="element">The XML element that represents the DataItemValueProvider.</param>
		/// <param name="loadActions">A list of actions that resolve any inter-element references.</param>
		/// <returns>A DataItemValueProvider whose state is loaded from the XML element.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="Generated code.")]
		private global::CalveTor.Carbon.DataItemValueProvider LoadDataItemValueProvider(global::System.Xml.Linq.XElement element, List<Action<global::CalveTor.Carbon.CarbonModel>> loadActions) {
			var resultDataItemValueProvider = new global::CalveTor.Carbon.DataItemValueProvider();
			resultDataItemValueProvider.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
			var resultDataItemValueProviderConvertToString = element.Attributes().Where(a => a.Name.LocalName == "convertToString").Select(a => bool.Parse(a.Value));
			// Unlike the other boolean flags in this file, convertToString defaults to true when
			// the attribute is absent.
			if(resultDataItemValueProviderConvertToString.Count() == 0)
				resultDataItemValueProvider.ConvertToString = true;
			else
				
			resultDataItemValueProvider.ConvertToString = resultDataItemValueProviderConvertToString.Single();
			var resultDataItemValueProviderNormalize = element.Attributes().Where(a => a.Name.LocalName == "normalize").Select(a => bool.Parse(a.Value));
			// normalize defaults to false.
			if(resultDataItemValueProviderNormalize.Count() == 0)
				resultDataItemValueProvider.Normalize = false;
			else
				
			resultDataItemValueProvider.Normalize = resultDataItemValueProviderNormalize.Single();
			var resultDataItemValueProviderIndex = element.Attributes().Where(a => a.Name.LocalName == "index").Select(a => int.Parse(a.Value));
			if(resultDataItemValueProviderIndex.Count() == 0)
				resultDataItemValueProvider.Index = 0;
			else
				
			resultDataItemValueProvider.Index = resultDataItemValueProviderIndex.Single();
			// Collects the Id attribute of every element under dataItem, then
			// dataItemValueProviderReferencesDataItem. The Guids are parsed now, so a malformed id
			// fails during loading rather than when the deferred action runs.
			var resultDataItemValueProviderReferencesDataItemList = element.Elements().Where(e => e.Name.LocalName == "dataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "dataItemValueProviderReferencesDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => Guid.Parse(a.Value)).ToList();
			// Name references come from the same reference elements. An element that carries both
			// Id and name contributes one entry to each list.
			var resultDataItemValueProviderReferencesDataItemStringList = element.Elements().Where(e => e.Name.LocalName == "dataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "dataItemValueProviderReferencesDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
			// The closure captures both lists and the new provider object. It does nothing until
			// the caller runs loadActions with the complete model, so DataItem stays null until
			// then.
			loadActions.Add((model) => {
				// ToList runs every id lookup once, immediately. Cast then turns any found object
				// that is not a DataItem into an InvalidCastException when enumerated, while null
				// lookup results pass through unchanged.
				var resultDataItemValueProviderDataItemIdReferences = resultDataItemValueProviderReferencesDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).ToList().Cast<global::CalveTor.Carbon.DataItem>();
				// Only the segment after the last slash is looked up, so "Vehicle/Engine/Speed"
				// becomes "Speed", and a name with no slash is used whole. Two items that share a
				// final segment in different branches cannot be told apart here.
				var resultDataItemValueProviderDataItemLaterNameReferences = resultDataItemValueProviderReferencesDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).ToList().Cast<global::CalveTor.Carbon.DataItem>();
				// Id matches come first and name matches after them, so the combined list has one
				// entry per collected reference, whether or not its lookup succeeded.
				var resultDataItemValueProviderDataItemList = resultDataItemValueProviderDataItemIdReferences.ToList().Concat(resultDataItemValueProviderDataItemLaterNameReferences.ToList()).ToList();
				// With no references DataItem stays null, and with one reference it gets that
				// lookup's result. With two, for example one reference element with both Id and
				// name, SingleOrDefault throws InvalidOperationException, even if both point to
				// the same item.
				resultDataItemValueProvider.DataItem = resultDataItemValueProviderDataItemList.SingleOrDefault();
			});
			return resultDataItemValueProvider;

		}
		
		/// <summary>
		///  Loads an XML description of an RegularExpressionDataItemValueProvider.
		/// </summary>
		/// <param name="element">The XML element that represents the RegularExpressionDataItemValueProvider.</param>
		/// <param name="loadActions">A list of actions that resolve any inter-element references.</param>
		/// <returns>A RegularExpressionDataItemValueProvider whose state is loaded from the XML element.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="Generated code.")]
		private global::CalveTor.Carbon.RegularExpressionDataItemValueProvider LoadRegularExpressionDataItemValueProvider(global::System.Xml.Linq.XElement element, List<Action<global::CalveTor.Carbon.CarbonModel>> loadActions) {
			var resultRegularExpressionDataItemValueProvider = new global::CalveTor.Carbon.RegularExpressionDataItemValueProvider();
			resultRegularExpressionDataItemValueProvider.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
			// The pattern is stored as raw text; it is not compiled or checked here, so an invalid
			// pattern does not make loading fail.
			var resultRegularExpressionDataItemValueProviderRegularExpression = element.Attributes().Where(a => a.Name.LocalName == "regularExpression").Select(a => a.Value);
			if(resultRegularExpressionDataItemValueProviderRegularExpression.Count() == 0)
				resultRegularExpressionDataItemValueProvider.RegularExpression = default(string);
			else
				
			resultRegularExpressionDataItemValueProvider.RegularExpression = resultRegularExpressionDataItemValueProviderRegularExpression.Single();
			// groupName is also stored as raw text, and a missing attribute leaves it null.
			var resultRegularExpressionDataItemValueProviderGroupName = element.Attributes().Where(a => a.Name.LocalName == "groupName").Select(a => a.Value);
			if(resultRegularExpressionDataItemValueProviderGroupName.Count() == 0)
				resultRegularExpressionDataItemValueProvider.GroupName = default(string);
			else
				
			resultRegularExpressionDataItemValueProvider.GroupName = resultRegularExpressionDataItemValueProviderGroupName.Single();
			// normalize defaults to false, as in the plain data item loader.
			var resultRegularExpressionDataItemValueProviderNormalize = element.Attributes().Where(a => a.Name.LocalName == "normalize").Select(a => bool.Parse(a.Value));
			if(resultRegularExpressionDataItemValueProviderNormalize.Count() == 0)
				resultRegularExpressionDataItemValueProvider.Normalize = false;
			else
				
			resultRegularExpressionDataItemValueProvider.Normalize = resultRegularExpressionDataItemValueProviderNormalize.Single();
			// A missing index gives 0, and non-integer text throws.
			var resultRegularExpressionDataItemValueProviderIndex = element.Attributes().Where(a => a.Name.LocalName == "index").Select(a => int.Parse(a.Value));
			if(resultRegularExpressionDataItemValueProviderIndex.Count() == 0)
				resultRegularExpressionDataItemValueProvider.Index = 0;
			else
				
			resultRegularExpressionDataItemValueProvider.Index = resultRegularExpressionDataItemValueProviderIndex.Single();
			// Same reference path as the plain data item loader, except that the middle element is
			// regularExpressionDataItemValueProviderReferencesDataItem.
			var resultRegularExpressionDataItemValueProviderReferencesDataItemList = element.Elements().Where(e => e.Name.LocalName == "dataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "regularExpressionDataItemValueProviderReferencesDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => Guid.Parse(a.Value)).ToList();
			var resultRegularExpressionDataItemValueProviderReferencesDataItemStringList = element.Elements().Where(e => e.Name.LocalName == "dataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "regularExpressionDataItemValueProviderReferencesDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
			// This deferred action follows the same rules as the plain data item version: id
			// matches before name matches, only the last slash segment is used for names, and more
			// than one reference throws when the action runs.
			loadActions.Add((model) => {
				var resultRegularExpressionDataItemValueProviderDataItemIdReferences = resultRegularExpressionDataItemValueProviderReferencesDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).ToList().Cast<global::CalveTor.Carbon.DataItem>();
				var resultRegularExpressionDataItemValueProviderDataItemLaterNameReferences = resultRegularExpressionDataItemValueProviderReferencesDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).ToList().Cast<global::CalveTor.Carbon.DataItem>();
				var resultRegularExpressionDataItemValueProviderDataItemList = resultRegularExpressionDataItemValueProviderDataItemIdReferences.ToList().Concat(resultRegularExpressionDataItemValueProviderDataItemLaterNameReferences.ToList()).ToList();
				resultRegularExpressionDataItemValueProvider.DataItem = resultRegularExpressionDataItemValueProviderDataItemList.SingleOrDefault();
			});
			// Returned before its DataItem is set, which happens only when the caller runs the
			// queued action.
			return resultRegularExpressionDataItemValueProvider;

		}
	}
}
