/*
 * Builds model objects from XML elements, one loader per element kind, each creating an instance,
 * parsing its required Id attribute as a Guid and reading optional attributes with defaults.
 * Nested value providers are loaded straight away through LoadValueProvider, with the same
 * loadActions list passed down the recursion. References to data items cannot be set yet, so the
 * ids and names are collected now and a deferred action is appended to loadActions. That action
 * looks each reference up in a CarbonModel passed to it later, and until it runs the reference
 * property stays unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Beryllium.ArgumentValidation;

namespace CalveTor.Carbon
{
    public sealed partial class CarbonDeserializer
    {
		/// <summary>
		/// Reads the optional format and index attributes, then loads each nested value provider in
		/// document order into ValueProviders.
		/// </summary>
		private FormattedTextValueProvider LoadFormattedTextValueProvider(global::System.Xml.Linq.XElement element, List<Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
		{
			var instance = new global::CalveTor.Carbon.FormattedTextValueProvider();
			// Single throws when the Id attribute is missing or repeated, and Guid.Parse throws
			// when its text is not a Guid, so every loader here rejects an element without exactly
			// one valid Id.
			instance.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
			var formatEnumerable = element.Attributes().Where(a => a.Name.LocalName == "format").Select(a => a.Value);
			// A missing format leaves Format null, while a repeated format attribute makes Single
			// throw.
			if (formatEnumerable.Count() == 0) { instance.Format =  default(string);} else
			{
				instance.Format = formatEnumerable.Single();
			}
			// The parse is lazy, so Count already runs Int32.Parse and a non-numeric index such as
			// "abc" throws there; a missing index gives 0, the same as an explicit "0".
			var indexEnumerable = element.Attributes().Where(a => a.Name.LocalName == "index").Select(a => global::System.Int32.Parse(a.Value));
			if (indexEnumerable.Count() == 0) { instance.Index =  default(int);} else
			{
				instance.Index = indexEnumerable.Single();
			}
			var valueProvidersList = new global::System.Collections.Generic.List<global::CalveTor.Carbon.ValueProvider>();
			// Takes every child element, whatever its name, under each
			// formattedTextValueProviderHasValueProviders wrapper inside each valueProviders
			// element, flattening several wrappers into one list; with none the list is empty, not
			// null.
			foreach (var childElement in element.Elements().Where(e => e.Name.LocalName == "valueProviders").SelectMany(e => e.Elements().Where(c => c.Name.LocalName == "formattedTextValueProviderHasValueProviders").SelectMany(c => c.Elements())))
			{
				var value = this.LoadValueProvider(childElement, loadActions);
				valueProvidersList.Add(value);
			}
			instance.ValueProviders = valueProvidersList;
			return instance;
		}

		/// <summary>
		/// Reads the index and records the referenced data item for resolution once the model is
		/// available.
		/// </summary>
		private global::CalveTor.Carbon.DataItemHasValueProvider LoadDataItemHasValueProvider(global::System.Xml.Linq.XElement element, List<Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
		{
			var instance = new global::CalveTor.Carbon.DataItemHasValueProvider();
			instance.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
			var indexEnumerable = element.Attributes().Where(a => a.Name.LocalName == "index").Select(a => global::System.Int32.Parse(a.Value));
			if (indexEnumerable.Count() == 0) { instance.Index =  default(int);} else
			{
				instance.Index = indexEnumerable.Single();
			}
			// Collects the Id attributes of the elements inside
			// dataItem/dataItemHasValueProviderReferencesDataItem; an element without an Id adds
			// nothing here.
			var dataItemHasValueProviderReferencesDataItemList = element.Elements().Where(e => e.Name.LocalName == "dataItem").SelectMany(e => e.Elements().Where(c => c.Name.LocalName == "dataItemHasValueProviderReferencesDataItem").SelectMany(c => c.Elements()).SelectMany(c => c.Attributes().Where(a => a.Name.LocalName == "Id")).Select(a => global::System.Guid.Parse(a.Value))).ToList();
			// Collects the name attributes from the same elements, so one element carrying both
			// attributes adds an entry to each list.
			var dataItemHasValueProviderReferencesDataItemStringList = element.Elements().Where(e => e.Name.LocalName == "dataItem").SelectMany(e => e.Elements().Where(c => c.Name.LocalName == "dataItemHasValueProviderReferencesDataItem").SelectMany(c => c.Elements()).SelectMany(c => c.Attributes().Where(a => a.Name.LocalName == "name")).Select(a => a.Value)).ToList();
			loadActions.Add((model) => {
				var modelReferences0 = dataItemHasValueProviderReferencesDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<global::CalveTor.Carbon.DataItem>().ToList();
				// Only the last '/'-separated segment of a name is looked up, so "Root/Forms/Age"
				// is searched as "Age"; Cast throws if the object found is not a DataItem.
				var modelReferences1 = dataItemHasValueProviderReferencesDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<global::CalveTor.Carbon.DataItem>().ToList();
				var referenceResults = modelReferences0.Concat(modelReferences1).ToList();
				// Id matches come before name matches; SingleOrDefault leaves null when both lists
				// are empty and throws when they hold more than one entry in total.
				instance.DataItem = referenceResults.SingleOrDefault();
			});
			return instance;
		}

		/// <summary>
		/// Reads only the claimName and index attributes, with null and 0 as defaults, and adds
		/// nothing to loadActions.
		/// </summary>
		private global::CalveTor.Carbon.ClaimValueProvider LoadClaimValueProvider(global::System.Xml.Linq.XElement element, List<Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
		{
			var instance = new global::CalveTor.Carbon.ClaimValueProvider();
			instance.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
			var claimNameEnumerable = element.Attributes().Where(a => a.Name.LocalName == "claimName").Select(a => a.Value);
			if (claimNameEnumerable.Count() == 0) { instance.ClaimName =  default(string);} else
			{
				instance.ClaimName = claimNameEnumerable.Single();
			}
			var indexEnumerable = element.Attributes().Where(a => a.Name.LocalName == "index").Select(a => global::System.Int32.Parse(a.Value));
			if (indexEnumerable.Count() == 0) { instance.Index =  default(int);} else
			{
				instance.Index = indexEnumerable.Single();
			}
			return instance;
		}

		/// <summary>
		/// Loads the true and false branch references eagerly and defers the lookup of the boolean
		/// data item until the model is available.
		/// </summary>
		private global::CalveTor.Carbon.ConditionalValueProvider LoadConditionalValueProvider(global::System.Xml.Linq.XElement element, List<Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
		{
			var instance = new global::CalveTor.Carbon.ConditionalValueProvider();
			instance.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
			var indexEnumerable = element.Attributes().Where(a => a.Name.LocalName == "index").Select(a => global::System.Int32.Parse(a.Value));
			if (indexEnumerable.Count() == 0) { instance.Index =  default(int);} else
			{
				instance.Index = indexEnumerable.Single();
			}
			var trueValueProviderReferenceList = new global::System.Collections.Generic.List<global::CalveTor.Carbon.ConditionalTrueValueProviderReference>();
			// Nested loaders run before this method adds its own deferred action, so any actions
			// they append come earlier in loadActions.
			foreach (var childElement in element.Elements().Where(e => e.Name.LocalName == "trueValueProviderReference").SelectMany(e => e.Elements().Where(c => c.Name.LocalName == "conditionalValueProviderHasTrueValueProviderReference").SelectMany(c => c.Elements())))
			{
				var value = this.LoadConditionalTrueValueProviderReference(childElement, loadActions);
				trueValueProviderReferenceList.Add(value);
			}
			// At most one true branch is expected: none leaves the property null and two make
			// SingleOrDefault throw.
			instance.TrueValueProviderReference = trueValueProviderReferenceList.SingleOrDefault();
			var falseValueProviderReferenceList = new global::System.Collections.Generic.List<global::CalveTor.Carbon.ConditionalFalseValueProviderReference>();
			foreach (var childElement in element.Elements().Where(e => e.Name.LocalName == "falseValueProviderReference").SelectMany(e => e.Elements().Where(c => c.Name.LocalName == "conditionalValueProviderHasFalseValueProviderReference").SelectMany(c => c.Elements())))
			{
				var value = this.LoadConditionalFalseValueProviderReference(childElement, loadActions);
				falseValueProviderReferenceList.Add(value);
			}
			// The false branch follows the same rule: none leaves the property null and more than
			// one throws.
			instance.FalseValueProviderReference = falseValueProviderReferenceList.SingleOrDefault();
			// The Id and name lists are gathered from
			// booleanDataItem/conditionalValueProviderReferencesBooleanDataItem children, just as
			// the data item lists are for DataItemHasValueProvider.
			var conditionalValueProviderReferencesBooleanDataItemList = element.Elements().Where(e => e.Name.LocalName == "booleanDataItem").SelectMany(e => e.Elements().Where(c => c.Name.LocalName == "conditionalValueProviderReferencesBooleanDataItem").SelectMany(c => c.Elements()).SelectMany(c => c.Attributes().Where(a => a.Name.LocalName == "Id")).Select(a => global::System.Guid.Parse(a.Value))).ToList();
			var conditionalValueProviderReferencesBooleanDataItemStringList = element.Elements().Where(e => e.Name.LocalName == "booleanDataItem").SelectMany(e => e.Elements().Where(c => c.Name.LocalName == "conditionalValueProviderReferencesBooleanDataItem").SelectMany(c => c.Elements()).SelectMany(c => c.Attributes().Where(a => a.Name.LocalName == "name")).Select(a => a.Value)).ToList();
			loadActions.Add((model) => {
				var modelReferences0 = conditionalValueProviderReferencesBooleanDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<global::CalveTor.Carbon.BooleanDataItem>().ToList();
				// The name's last path segment is used, and Cast throws if the object found is not
				// a BooleanDataItem.
				var modelReferences1 = conditionalValueProviderReferencesBooleanDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<global::CalveTor.Carbon.BooleanDataItem>().ToList();
				var referenceResults = modelReferences0.Concat(modelReferences1).ToList();
				// With no references the property stays null; more than one combined match makes
				// SingleOrDefault throw.
				instance.BooleanDataItem = referenceResults.SingleOrDefault();
			});
			return instance;
		}

		/// <summary>
		/// Wraps the single value provider used for the true branch, read from
		/// valueProvider/conditionalTrueValueProviderReferenceHasValueProvider.
		/// </summary>
		private global::CalveTor.Carbon.ConditionalTrueValueProviderReference LoadConditionalTrueValueProviderReference(global::System.Xml.Linq.XElement element, List<Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
		{
			var instance = new global::CalveTor.Carbon.ConditionalTrueValueProviderReference();
			instance.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
			var valueProviderList = new global::System.Collections.Generic.List<global::CalveTor.Carbon.ValueProvider>();
			foreach (var childElement in element.Elements().Where(e => e.Name.LocalName == "valueProvider").SelectMany(e => e.Elements().Where(c => c.Name.LocalName == "conditionalTrueValueProviderReferenceHasValueProvider").SelectMany(c => c.Elements())))
			{
				var value = this.LoadValueProvider(childElement, loadActions);
				valueProviderList.Add(value);
			}
			// SingleOrDefault gives null when no child is present and throws if the wrappers hold
			// two or more children.
			instance.ValueProvider = valueProviderList.SingleOrDefault();
			return instance;
		}

		/// <summary>
		/// Mirrors the true branch loader, differing only in the wrapper element name
		/// conditionalFalseValueProviderReferenceHasValueProvider.
		/// </summary>
		private global::CalveTor.Carbon.ConditionalFalseValueProviderReference LoadConditionalFalseValueProviderReference(global::System.Xml.Linq.XElement element, List<Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
		{
			var instance = new global::CalveTor.Carbon.ConditionalFalseValueProviderReference();
			instance.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
			var valueProviderList = new global::System.Collections.Generic.List<global::CalveTor.Carbon.ValueProvider>();
			foreach (var childElement in element.Elements().Where(e => e.Name.LocalName == "valueProvider").SelectMany(e => e.Elements().Where(c => c.Name.LocalName == "conditionalFalseValueProviderReferenceHasValueProvider").SelectMany(c => c.Elements())))
			{
				var value = this.LoadValueProvider(childElement, loadActions);
				valueProviderList.Add(value);
			}
			// As for the true branch, zero children give null and several throw.
			instance.ValueProvider = valueProviderList.SingleOrDefault();
			return instance;
		}
    }
}
