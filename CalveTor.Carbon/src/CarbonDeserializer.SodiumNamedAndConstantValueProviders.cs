/*
 * Builds value-provider model objects from XML elements. Each Load method creates an instance and
 * parses the required "Id" attribute as a Guid. It copies optional attributes, leaving the type
 * default when an attribute is absent, and loads nested children through wrapper elements by
 * calling the other Load methods. Cross-references are not resolved while reading.
 * LoadWorkflowInitiationParameterValueProvider instead appends a closure to loadActions that takes
 * the finished CarbonModel, so the caller must run the queued actions only after the whole model
 * has been built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CalveTor.Carbon
{
	public sealed partial class CarbonDeserializer
	{
		/// <summary>
		/// Reads the request provider's four optional attributes, then fills two child lists from
		/// elements nested two wrapper levels deep.
		/// </summary>
		private SodiumWorkflowRequestValueProvider LoadSodiumWorkflowRequestValueProvider(XElement element, List<System.Action<CarbonModel>> loadActions)
		{
			SodiumWorkflowRequestValueProvider instance = new SodiumWorkflowRequestValueProvider();
			// Id is required: Single throws if the attribute is missing or repeated, and
			// Guid.Parse throws on malformed text.
			instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Where((a) => ((a.Name.LocalName == "Id"))).Single().Value);
			// ToList collects every match before the count check, so a parse error throws here.
			// Zero matches leave Guid.Empty, one match is used, and two matches make Single throw.
			var query = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "sodiumDomainId").Select((a) => System.Guid.Parse(a.Value)).ToList();
			if (query.Count == 0)
			{
				instance.SodiumDomainId = default(System.Guid);
			}
			else
			{
				instance.SodiumDomainId = query.Single();
			}

			var query2 = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "workflowInitiationName").Select((a) => a.Value).ToList();
			if (query2.Count == 0)
			{
				instance.WorkflowInitiationName = null;
			}
			else
			{
				instance.WorkflowInitiationName = query2.Single();
			}

			var query3 = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "dataViewReferencerName").Select((a) => a.Value).ToList();
			if (query3.Count == 0)
			{
				instance.DataViewReferencerName = null;
			}
			else
			{
				instance.DataViewReferencerName = query3.Single();
			}

			// int.Parse throws on non-numeric text or on values outside the Int32 range.
			var query4 = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "index").Select((a) => int.Parse(a.Value)).ToList();
			if (query4.Count == 0)
			{
				instance.Index = 0;
			}
			else
			{
				instance.Index = query4.Single();
			}

			List<NamedValueProvider> dataItemValueProviders = new List<NamedValueProvider>();
			// The path is element, then dataItemValueProviders, then
			// sodiumWorkflowRequestValueProviderHasDataItemValueProviders, and each child of that
			// is a provider element. Repeated wrappers are flattened in document order.
			foreach (var childElement in System.Linq.Enumerable.Where(element.Elements(), (e) => e.Name.LocalName == "dataItemValueProviders").Select((e) => e.Elements()).SelectMany((e) => e).Where((e) => e.Name.LocalName == "sodiumWorkflowRequestValueProviderHasDataItemValueProviders").Select((e) => e.Elements()).SelectMany((e) => e))
			{
				NamedValueProvider dataItemValueProvider = LoadNamedValueProvider(childElement, loadActions);
				dataItemValueProviders.Add(dataItemValueProvider);
			}
			// With no matching children this is an empty list, not null.
			instance.DataItemValueProviders = dataItemValueProviders;
			List<SodiumDataViewItemName> dataViewItemNames = new List<SodiumDataViewItemName>();
			// Uses the same two-level wrapper traversal as the data item providers, with the
			// dataViewItemNames wrapper names.
			foreach (var childElement2 in System.Linq.Enumerable.Where(element.Elements(), (e) => e.Name.LocalName == "dataViewItemNames").Select((e) => e.Elements()).SelectMany((e) => e).Where((e) => e.Name.LocalName == "sodiumWorkflowRequestValueProviderHasDataViewItemNames").Select((e) => e.Elements()).SelectMany((e) => e))
			{
				SodiumDataViewItemName dataViewItemName = LoadSodiumDataViewItemName(childElement2, loadActions);
				dataViewItemNames.Add(dataViewItemName);
			}
			instance.DataViewItemNames = dataViewItemNames;
			return instance;
		}

		/// <summary>
		/// Reads a name and index, then at most one nested value provider.
		/// </summary>
		private NamedValueProvider LoadNamedValueProvider(XElement element, List<System.Action<CarbonModel>> loadActions)
		{
			NamedValueProvider instance = new NamedValueProvider();
			instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Where((a) => ((a.Name.LocalName == "Id"))).Single().Value);
			var query5 = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "name").Select((a) => a.Value).ToList();
			if (query5.Count == 0)
			{
				instance.Name = null;
			}
			else
			{
				instance.Name = query5.Single();
			}

			var query6 = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "index").Select((a) => int.Parse(a.Value)).ToList();
			if (query6.Count == 0)
			{
				instance.Index = 0;
			}
			else
			{
				instance.Index = query6.Single();
			}

			List<ValueProvider> valueProvider = new List<ValueProvider>();
			// The traversal yields every provider element under the wrappers. All of them are
			// loaded before the count is checked.
			foreach (var childElement3 in System.Linq.Enumerable.Where(element.Elements(), (e) => e.Name.LocalName == "valueProvider").Select((e) => e.Elements()).SelectMany((e) => e).Where((e) => e.Name.LocalName == "namedValueProviderHasValueProvider").Select((e) => e.Elements()).SelectMany((e) => e))
			{
				ValueProvider valueProviderItem = LoadValueProvider(childElement3, loadActions);
				valueProvider.Add(valueProviderItem);
			}
			// SingleOrDefault gives null when no provider element was found and throws when there
			// is more than one.
			instance.ValueProvider = valueProvider.SingleOrDefault();
			return instance;
		}

		/// <summary>
		/// Reads only the Id and the optional itemName. The loadActions list is passed in but
		/// nothing is queued.
		/// </summary>
		private SodiumDataViewItemName LoadSodiumDataViewItemName(XElement element, List<System.Action<CarbonModel>> loadActions)
		{
			SodiumDataViewItemName instance = new SodiumDataViewItemName();
			instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Where((a) => ((a.Name.LocalName == "Id"))).Single().Value);
			var query7 = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "itemName").Select((a) => a.Value).ToList();
			if (query7.Count == 0)
			{
				instance.ItemName = null;
			}
			else
			{
				instance.ItemName = query7.Single();
			}

			return instance;
		}

		/// <summary>
		/// Reads the Id and index now but sets WorkflowInitiationParameter only when the queued
		/// action runs.
		/// </summary>
		private WorkflowInitiationParameterValueProvider LoadWorkflowInitiationParameterValueProvider(XElement element, List<System.Action<CarbonModel>> loadActions)
		{
			var instance = new WorkflowInitiationParameterValueProvider();
			instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Where((a) => ((a.Name.LocalName == "Id"))).Single().Value);
			var query = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "index").Select((a) => int.Parse(a.Value)).ToList();
			if (query.Count == 0)
			{
				instance.Index = 0;
			}
			else
			{
				instance.Index = query.Single();
			}

			// Walks workflowInitiationParameter, then the reference wrapper, and takes the Id
			// attribute of each reference element as a Guid.
			var workflowInitiationParameterValueProviderReferencesWorkflowInitiationParameterList =
				element.Elements()
				.Where(e => e.Name.LocalName == "workflowInitiationParameter")
				.SelectMany(e => e.Elements())
				.Where(e => e.Name.LocalName == "workflowInitiationParameterValueProviderReferencesWorkflowInitiationParameter")
				.SelectMany(e => e.Elements())
				.SelectMany(e => e.Attributes())
				.Where(a => a.Name.LocalName == "Id")
				.Select(a => System.Guid.Parse(a.Value))
				.ToList();

			// Walks the same reference elements as the Id list but keeps their name attributes, so
			// one element may contribute to both lists.
			var workflowInitiationParameterValueProviderReferencesWorkflowInitiationParameterStringList =
				element.Elements()
				.Where(e => e.Name.LocalName == "workflowInitiationParameter")
				.SelectMany(e => e.Elements())
				.Where(e => e.Name.LocalName == "workflowInitiationParameterValueProviderReferencesWorkflowInitiationParameter")
				.SelectMany(e => e.Elements())
				.SelectMany(e => e.Attributes())
				.Where(a => a.Name.LocalName == "name")
				.Select(a => a.Value)
				.ToList();

			// The closure captures instance and both lists. The referenced parameter may sit
			// anywhere in the document, so the lookup waits until the model exists.
			loadActions.Add(new System.Action<CarbonModel>((model) =>
				{
					// Cast throws InvalidCastException if the object found for an id is not a
					// WorkflowInitiationParameter.
					var domainInstances = workflowInitiationParameterValueProviderReferencesWorkflowInitiationParameterList
						.Select(id => model.FindSelfOrChildByDomainInstanceId(id))
						.Cast<WorkflowInitiationParameter>()
						.ToList();

					// Only the segment after the last '/' is looked up. For example, "a/b/param1"
					// becomes "param1", and a name without '/' is used whole.
					var laterExecutedDomainInstances = workflowInitiationParameterValueProviderReferencesWorkflowInitiationParameterStringList
						.Select(laterName => laterName.Split(new char[] { '/' }).Last())
						.Select(laterName => model.FindSelfOrChildByName(laterName))
						.Cast<WorkflowInitiationParameter>()
						.ToList();

					// Id lookups come before name lookups. A reference element carrying both an Id
					// and a name adds two entries.
					var targets = domainInstances.Concat(laterExecutedDomainInstances).ToList();

					// With no entries the property is null. With two or more entries, including
					// one element that has both an Id and a name, SingleOrDefault throws.
					instance.WorkflowInitiationParameter = targets.SingleOrDefault();
				}
			));

			return instance;
		}

		/// <summary>
		/// Reads an integer constant and its index. Both attributes default to 0 when absent.
		/// </summary>
		private ConstantIntegerValueProvider LoadConstantIntegerValueProvider(XElement element, List<System.Action<CarbonModel>> loadActions)
		{
			ConstantIntegerValueProvider instance = new ConstantIntegerValueProvider();
			instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Where((a) => ((a.Name.LocalName == "Id"))).Single().Value);
			// int.Parse throws on text such as "1.5" or on values beyond the Int32 range.
			var query2 = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "value").Select((a) => int.Parse(a.Value)).ToList();
			if (query2.Count == 0)
			{
				instance.Value = 0;
			}
			else
			{
				instance.Value = query2.Single();
			}

			var query3 = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "index").Select((a) => int.Parse(a.Value)).ToList();
			if (query3.Count == 0)
			{
				instance.Index = 0;
			}
			else
			{
				instance.Index = query3.Single();
			}

			return instance;
		}

		private ConstantByteValueProvider LoadConstantByteValueProvider(XElement element, List<System.Action<CarbonModel>> loadActions)
		{
			ConstantByteValueProvider instance = new ConstantByteValueProvider();
			instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Where((a) => ((a.Name.LocalName == "Id"))).Single().Value);
			// byte.Parse allows only 0 to 255. For example, "256" throws OverflowException and
			// "-1" also throws.
			var query2 = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "value").Select((a) => byte.Parse(a.Value)).ToList();
			if (query2.Count == 0)
			{
				instance.Value = 0;
			}
			else
			{
				instance.Value = query2.Single();
			}

			var query3 = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "index").Select((a) => int.Parse(a.Value)).ToList();
			if (query3.Count == 0)
			{
				instance.Index = 0;
			}
			else
			{
				instance.Index = query3.Single();
			}

			return instance;
		}

		/// <summary>
		/// Reads a double constant and its index, with 0.0 and 0 as defaults.
		/// </summary>
		private ConstantDoubleValueProvider LoadConstantDoubleValueProvider(XElement element, List<System.Action<CarbonModel>> loadActions)
		{
			ConstantDoubleValueProvider instance = new ConstantDoubleValueProvider();
			instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Where((a) => ((a.Name.LocalName == "Id"))).Single().Value);
			// double.Parse without a format provider uses the current thread culture. Under a
			// culture with a comma decimal separator, "1.5" does not read as one and a half.
			var query2 = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "value").Select((a) => double.Parse(a.Value)).ToList();
			if (query2.Count == 0)
			{
				instance.Value = 0.0d;
			}
			else
			{
				instance.Value = query2.Single();
			}

			// The index is parsed as an int even though the value is a double.
			var query3 = System.Linq.Enumerable.Where(element.Attributes(), (a) => a.Name.LocalName == "index").Select((a) => int.Parse(a.Value)).ToList();
			if (query3.Count == 0)
			{
				instance.Index = 0;
			}
			else
			{
				instance.Index = query3.Single();
			}

			return instance;
		}
	} // CarbonDeserializer
}
