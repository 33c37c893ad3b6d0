/*
 * Rebuilds data-item and validation objects from their XML elements, matching attributes and child
 * elements by local name only, so namespace prefixes make no difference. Each loader parses the
 * required Id attribute into DomainInstanceId, fills optional attributes with false or null when
 * they are absent, and returns the new object. References to other model objects cannot be
 * resolved while parsing, so the reference loaders record the target Ids and names now and append
 * a closure to the shared loadActions list, which is meant to run once the whole CarbonModel
 * exists. LoadStockIdDataItem descends into its nested validations through LoadStockIdValidation,
 * which chooses a loader by element name and passes the same loadActions list down.
 */
namespace CalveTor.Carbon {
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;
	/// <summary>
	/// Contains methods which allow models to be reconstructed from their XML representation
	/// </summary>
	public sealed partial class CarbonDeserializer {
		/// <summary>
		/// Loads a ChoiceDataItemReferenceGlobalChoiceValidation instance from the specified element.
		/// </summary>
		/// <param name="element">The element to load from.</param>
		/// <param name="loadActions">The actions to execute after the model is initially loaded.</param>
		/// <returns>The newly initialized ChoiceDataItemReferenceGlobalChoiceValidation instance.</returns>
		private ChoiceDataItemReferenceGlobalChoiceValidation LoadChoiceDataItemReferenceGlobalChoiceValidation(XElement element, List<Action<CarbonModel>> loadActions) {
			var result = new ChoiceDataItemReferenceGlobalChoiceValidation();
			// Single throws if the Id attribute is missing or repeated, and Guid.Parse throws on a
			// malformed value, so every loader here requires exactly one well-formed Id.
			result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			// Follows element > globalChoiceValidation >
			// choiceDataItemReferenceGlobalChoiceValidationReferencesGlobalChoiceValidation > any
			// child, and collects each child's Id attribute; ToList runs the query and any Guid
			// parsing now, before the closure is queued.
			var choiceDataItemReferenceGlobalChoiceValidationReferencesGlobalChoiceValidationList = element.Elements().Where(e => e.Name.LocalName == "globalChoiceValidation").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "choiceDataItemReferenceGlobalChoiceValidationReferencesGlobalChoiceValidation").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => Guid.Parse(a.Value)).ToList();
			// Walks the same path but collects name attributes, so a child carrying both Id and
			// name adds one entry to each list.
			var choiceDataItemReferenceGlobalChoiceValidationReferencesGlobalChoiceValidationStringList = element.Elements().Where(e => e.Name.LocalName == "globalChoiceValidation").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "choiceDataItemReferenceGlobalChoiceValidationReferencesGlobalChoiceValidation").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
			// Resolution is deferred because the referenced GlobalChoiceValidation may appear
			// anywhere in the document, including after this element.
			loadActions.Add((CarbonModel model) => {
				// Cast throws InvalidCastException if an Id resolves to an object of a different
				// type.
				var choiceDataItemReferenceGlobalChoiceValidationReferencesGlobalChoiceValidationById = choiceDataItemReferenceGlobalChoiceValidationReferencesGlobalChoiceValidationList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<GlobalChoiceValidation>().ToList();
				// Only the segment after the last slash is looked up, so a name such as
				// "Group/Sub/Target" searches for "Target"; a name with no slash is used whole.
				var choiceDataItemReferenceGlobalChoiceValidationReferencesGlobalChoiceValidationByName = choiceDataItemReferenceGlobalChoiceValidationReferencesGlobalChoiceValidationStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<GlobalChoiceValidation>().ToList();
				// Id matches come before name matches in the combined list.
				var choiceDataItemReferenceGlobalChoiceValidationReferencesGlobalChoiceValidation = choiceDataItemReferenceGlobalChoiceValidationReferencesGlobalChoiceValidationById.Concat(choiceDataItemReferenceGlobalChoiceValidationReferencesGlobalChoiceValidationByName).ToList();
				// SingleOrDefault gives the default value when nothing was referenced and throws
				// when more than one entry exists, including when one child supplies both an Id
				// and a name.
				result.GlobalChoiceValidation = choiceDataItemReferenceGlobalChoiceValidationReferencesGlobalChoiceValidation.SingleOrDefault();
				return;
			});
			return result;
		}

		/// <summary>
		/// Loads a StockIdDataItem instance from the specified element.
		/// </summary>
		/// <param name="element">The element to load from.</param>
		/// <param name="loadActions">The actions to execute after the model is initially loaded.</param>
		/// <returns>The newly initialized StockIdDataItem instance.</returns>
		private StockIdDataItem LoadStockIdDataItem(XElement element, List<Action<CarbonModel>> loadActions) {
			var result = new StockIdDataItem();
			result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			// Boolean.Parse accepts "true" or "false" in any letter case and throws on anything
			// else; the query is lazy, so parsing happens when Count and Single enumerate it.
			var resultExcludeFromWorkflowData = element.Attributes().Where(a => a.Name.LocalName == "excludeFromWorkflowData").Select(a => Boolean.Parse(a.Value));
			// An absent attribute leaves the flag false, and Single below throws if the attribute
			// somehow appears more than once.
			if (resultExcludeFromWorkflowData.Count() == 0) {
				result.ExcludeFromWorkflowData = false;
			} else {
				result.ExcludeFromWorkflowData = resultExcludeFromWorkflowData.Single();
			}
			var resultAutoAdvanceWhenSet = element.Attributes().Where(a => a.Name.LocalName == "autoAdvanceWhenSet").Select(a => Boolean.Parse(a.Value));
			if (resultAutoAdvanceWhenSet.Count() == 0) {
				result.AutoAdvanceWhenSet = false;
			} else {
				result.AutoAdvanceWhenSet = resultAutoAdvanceWhenSet.Single();
			}
			// The obsolete attribute is kept as its raw string, not parsed as a boolean, and
			// becomes null when absent.
			var resultObsolete = element.Attributes().Where(a => a.Name.LocalName == "obsolete").Select(a => a.Value);
			if (resultObsolete.Count() == 0) {
				result.Obsolete = null;
			} else {
				result.Obsolete = resultObsolete.Single();
			}
			// An absent name leaves Name null.
			var resultName = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
			if (resultName.Count() == 0) {
				result.Name = null;
			} else {
				result.Name = resultName.Single();
			}
			// The list stays empty, not null, when the element has no stockIdValidations children.
			var resultStockIdValidations = new List<StockIdValidation>();
			// Children are read from stockIdValidations > stockIdDataItemHasStockIdValidations >
			// each child, in document order.
			foreach (
				var stockIdValidationsChildElement in
					element.Elements().Where(e => e.Name.LocalName == "stockIdValidations").SelectMany(e => e.Elements()).Where(
						e => e.Name.LocalName == "stockIdDataItemHasStockIdValidations").SelectMany(e => e.Elements())) {
				// The shared loadActions list is passed on, so references inside nested
				// validations are queued in the same list as those of their parent.
				var deserializedStockIdValidations = LoadStockIdValidation(stockIdValidationsChildElement, loadActions);
				// A child whose element name LoadStockIdValidation does not recognise adds a null
				// entry here.
				resultStockIdValidations.Add(deserializedStockIdValidations);
			}
			result.StockIdValidations = resultStockIdValidations;
			return result;
		}

		/// <summary>
		/// Loads a StockIdValidation instance from the specified element.
		/// </summary>
		/// <param name="element">The element to load from.</param>
		/// <param name="loadActions">The actions to execute after the model is initially loaded.</param>
		/// <returns>The newly initialized StockIdValidation instance.</returns>
		private StockIdValidation LoadStockIdValidation(XElement element, List<Action<CarbonModel>> loadActions) {
			var elementName = element.Name.LocalName;
			StockIdValidation result = null;
			// The element's local name selects the concrete subtype;
			// stockIdDataItemReferenceGlobalStockIdValidation is the only one handled.
			if (elementName == "stockIdDataItemReferenceGlobalStockIdValidation") {
				result = LoadStockIdDataItemReferenceGlobalStockIdValidation(element, loadActions);
			}
			// Any other element name returns null.
			return result;
		}

		/// <summary>
		/// Loads a StockIdDataItemReferenceGlobalStockIdValidation instance from the specified element.
		/// </summary>
		/// <param name="element">The element to load from.</param>
		/// <param name="loadActions">The actions to execute after the model is initially loaded.</param>
		/// <returns>The newly initialized StockIdDataItemReferenceGlobalStockIdValidation instance.</returns>
		private StockIdDataItemReferenceGlobalStockIdValidation LoadStockIdDataItemReferenceGlobalStockIdValidation(XElement element, List<Action<CarbonModel>> loadActions) {
			var result = new StockIdDataItemReferenceGlobalStockIdValidation();
			result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			// Collects the Id attributes found under globalStockIdValidation >
			// stockIdDataItemReferenceGlobalStockIdValidationReferencesGlobalStockIdValidation >
			// any child, parsing them into Guids now.
			var stockIdDataItemReferenceGlobalStockIdValidationReferencesGlobalStockIdValidationList = element.Elements().Where(e => e.Name.LocalName == "globalStockIdValidation").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "stockIdDataItemReferenceGlobalStockIdValidationReferencesGlobalStockIdValidation").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => Guid.Parse(a.Value)).ToList();
			// Walks the same path for name attributes, kept as raw strings until the closure runs.
			var stockIdDataItemReferenceGlobalStockIdValidationReferencesGlobalStockIdValidationStringList = element.Elements().Where(e => e.Name.LocalName == "globalStockIdValidation").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "stockIdDataItemReferenceGlobalStockIdValidationReferencesGlobalStockIdValidation").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
			// The closure captures result, so the object already returned to the caller gets its
			// GlobalStockIdValidation filled in later, when the actions run.
			loadActions.Add((CarbonModel model) => {
				// Each Id is searched for in the model itself and its children; Cast throws if the
				// object found is not a GlobalStockIdValidation.
				var stockIdDataItemReferenceGlobalStockIdValidationReferencesGlobalStockIdValidationById = stockIdDataItemReferenceGlobalStockIdValidationReferencesGlobalStockIdValidationList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<GlobalStockIdValidation>().ToList();
				// As with the Id list, only the text after the last slash is searched for, so
				// "A/B" looks up "B".
				var stockIdDataItemReferenceGlobalStockIdValidationReferencesGlobalStockIdValidationByName = stockIdDataItemReferenceGlobalStockIdValidationReferencesGlobalStockIdValidationStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<GlobalStockIdValidation>().ToList();
				var stockIdDataItemReferenceGlobalStockIdValidationReferencesGlobalStockIdValidation = stockIdDataItemReferenceGlobalStockIdValidationReferencesGlobalStockIdValidationById.Concat(stockIdDataItemReferenceGlobalStockIdValidationReferencesGlobalStockIdValidationByName).ToList();
				// No reference gives the default value; two or more resolved entries make
				// SingleOrDefault throw.
				result.GlobalStockIdValidation = stockIdDataItemReferenceGlobalStockIdValidationReferencesGlobalStockIdValidation.SingleOrDefault();
				return;
			});
			return result;
		}

		/// <summary>
		/// Loads a ListDataItem instance from the specified element.
		/// </summary>
		/// <param name="element">The element to load from.</param>
		/// <param name="loadActions">The actions to execute after the model is initially loaded.</param>
		/// <returns>The newly initialized ListDataItem instance.</returns>
		private ListDataItem LoadListDataItem(XElement element, List<Action<CarbonModel>> loadActions) {
			// ListDataItem reads only the four shared attributes and queues no load actions.
			var result = new ListDataItem();
			result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			// Same defaulting as the other data items: absent means false, a value that is not a
			// boolean throws.
			var resultExcludeFromWorkflowData = element.Attributes().Where(a => a.Name.LocalName == "excludeFromWorkflowData").Select(a => Boolean.Parse(a.Value));
			if (resultExcludeFromWorkflowData.Count() == 0) {
				result.ExcludeFromWorkflowData = false;
			} else {
				result.ExcludeFromWorkflowData = resultExcludeFromWorkflowData.Single();
			}
			var resultAutoAdvanceWhenSet = element.Attributes().Where(a => a.Name.LocalName == "autoAdvanceWhenSet").Select(a => Boolean.Parse(a.Value));
			if (resultAutoAdvanceWhenSet.Count() == 0) {
				result.AutoAdvanceWhenSet = false;
			} else {
				result.AutoAdvanceWhenSet = resultAutoAdvanceWhenSet.Single();
			}
			// Kept as raw text, with null when absent.
			var resultObsolete = element.Attributes().Where(a => a.Name.LocalName == "obsolete").Select(a => a.Value);
			if (resultObsolete.Count() == 0) {
				result.Obsolete = null;
			} else {
				result.Obsolete = resultObsolete.Single();
			}
			var resultName = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
			if (resultName.Count() == 0) {
				result.Name = null;
			} else {
				result.Name = resultName.Single();
			}
			return result;
		}

		/// <summary>
		/// Loads a SelectionDataItem instance from the specified element.
		/// </summary>
		/// <param name="element">The element to load from.</param>
		/// <param name="loadActions">The actions to execute after the model is initially loaded.</param>
		/// <returns>The newly initialized SelectionDataItem instance.</returns>
		private SelectionDataItem LoadSelectionDataItem(XElement element, List<Action<CarbonModel>> loadActions) {
			// SelectionDataItem is filled the same way as ListDataItem, from the four shared
			// attributes only, with no child elements read.
			var result = new SelectionDataItem();
			result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			// The same rule applies: an absent excludeFromWorkflowData leaves false, a repeated
			// one makes Single throw.
			var resultExcludeFromWorkflowData = element.Attributes().Where(a => a.Name.LocalName == "excludeFromWorkflowData").Select(a => Boolean.Parse(a.Value));
			if (resultExcludeFromWorkflowData.Count() == 0) {
				result.ExcludeFromWorkflowData = false;
			} else {
				result.ExcludeFromWorkflowData = resultExcludeFromWorkflowData.Single();
			}
			var resultAutoAdvanceWhenSet = element.Attributes().Where(a => a.Name.LocalName == "autoAdvanceWhenSet").Select(a => Boolean.Parse(a.Value));
			if (resultAutoAdvanceWhenSet.Count() == 0) {
				result.AutoAdvanceWhenSet = false;
			} else {
				result.AutoAdvanceWhenSet = resultAutoAdvanceWhenSet.Single();
			}
			// Obsolete is copied as text, with null when absent.
			var resultObsolete = element.Attributes().Where(a => a.Name.LocalName == "obsolete").Select(a => a.Value);
			if (resultObsolete.Count() == 0) {
				result.Obsolete = null;
			} else {
				result.Obsolete = resultObsolete.Single();
			}
			var resultName = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
			if (resultName.Count() == 0) {
				result.Name = null;
			} else {
				result.Name = resultName.Single();
			}
			return result;
		}

		/// <summary>
		/// Loads a GuidDataItem instance from the specified element.
		/// </summary>
		/// <param name="element">The element to load from.</param>
		/// <param name="loadActions">The actions to execute after the model is initially loaded.</param>
		/// <returns>The newly initialized GuidDataItem instance.</returns>
		private GuidDataItem LoadGuidDataItem(XElement element, List<Action<CarbonModel>> loadActions) {
			// GuidDataItem also reads just the shared attributes; loadActions is received but
			// never added to.
			var result = new GuidDataItem();
			result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			// The same rules apply: an absent flag means false, an unparsable value throws.
			var resultExcludeFromWorkflowData = element.Attributes().Where(a => a.Name.LocalName == "excludeFromWorkflowData").Select(a => Boolean.Parse(a.Value));
			if (resultExcludeFromWorkflowData.Count() == 0) {
				result.ExcludeFromWorkflowData = false;
			} else {
				result.ExcludeFromWorkflowData = resultExcludeFromWorkflowData.Single();
			}
			var resultAutoAdvanceWhenSet = element.Attributes().Where(a => a.Name.LocalName == "autoAdvanceWhenSet").Select(a => Boolean.Parse(a.Value));
			if (resultAutoAdvanceWhenSet.Count() == 0) {
				result.AutoAdvanceWhenSet = false;
			} else {
				result.AutoAdvanceWhenSet = resultAutoAdvanceWhenSet.Single();
			}
			var resultObsolete = element.Attributes().Where(a => a.Name.LocalName == "obsolete").Select(a => a.Value);
			if (resultObsolete.Count() == 0) {
				result.Obsolete = null;
			} else {
				result.Obsolete = resultObsolete.Single();
			}
			// Name stays null when the attribute is absent.
			var resultName = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
			if (resultName.Count() == 0) {
				result.Name = null;
			} else {
				result.Name = resultName.Single();
			}
			return result;
		}
	}
}
