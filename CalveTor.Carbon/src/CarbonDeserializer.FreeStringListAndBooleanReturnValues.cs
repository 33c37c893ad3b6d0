/*
 * Builds free-string, list and boolean return-value objects from Carbon XML elements in two
 * phases. Each loader reads the element's own attributes at once, then collects the Id and name
 * attributes of the referenced values. It appends a deferred action that resolves those references
 * against a CarbonModel. The object's Value stays unset until that action is invoked, so every
 * referenced item must exist in the model by then. The three loaders follow the same steps and
 * differ only in element names and data-item types.
 */
namespace CalveTor.Carbon
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;

    /// <summary>
    /// Contains methods for deserializing Carbon documents.
    /// </summary>
	public sealed partial class CarbonDeserializer
	{
		/// <summary>
		/// Returns a FreeStringReturnValue whose identity and names are filled immediately, while
		/// its Value is filled later by the action this method adds to loadActions.
		/// </summary>
		private FreeStringReturnValue LoadFreeStringReturnValue(XElement element, List<Action<CarbonModel>> loadActions)
		{
			var newCObj = new FreeStringReturnValue();

			// Exactly one attribute with local name Id is required: Single throws when none or
			// several match, and Guid.Parse throws on text that is not a GUID.
			newCObj.DomainInstanceId = Guid.Parse(
				element
				.Attributes()
				.Single(a => a.Name.LocalName == "Id")
				.Value);

			var returnName =
				element
				.Attributes()
				.Where(a => a.Name.LocalName == "returnName")
				.Select(a => a.Value);

			// A missing returnName leaves ReturnName null rather than failing; several matching
			// attributes (same local name, different namespaces) make Single throw.
			if (returnName.Count() == 0)
			{
				newCObj.ReturnName = null;
			}
			else
			{
				newCObj.ReturnName = returnName.Single();
			}

			var name =
				element
				.Attributes()
				.Where(a => a.Name.LocalName == "name")
				.Select(a => a.Value);

			if (name.Count() == 0)
			{
				newCObj.Name = null;
			}
			else
			{
				newCObj.Name = name.Single();
			}

			// Walks value children, then their freeStringReturnValueReferencesValue children, then
			// every child of those, keeping each Id attribute parsed as a Guid; the lists are
			// materialised now so the deferred action does not re-read the XML.
			var FreeStringReturnValueReferencesValueList =
				element
				.Elements().Where(e => e.Name.LocalName == "value")
				.SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "freeStringReturnValueReferencesValue")
				.SelectMany(e => e.Elements())
				.SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id")
				.Select(a => Guid.Parse(a.Value))
				.ToList();

			// The same path collects name attributes as plain strings, so a child carrying both an
			// Id and a name adds one entry to each list.
			var FreeStringReturnValueReferencesValueStringList =
				element
				.Elements().Where(e => e.Name.LocalName == "value")
				.SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "freeStringReturnValueReferencesValue")
				.SelectMany(e => e.Elements())
				.SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name")
				.Select(a => a.Value)
				.ToList();

			// Deferring resolution lets an element refer to items that are loaded after it.
			loadActions.Add((model) =>
				{
					var FreeStringReturnValueReferencesValueListData =
						FreeStringReturnValueReferencesValueList
						.Select(id => model.FindSelfOrChildByDomainInstanceId(id))
						.Cast<FreeStringDataItem>()
						.ToList();

					// A name is treated as a slash-separated path and only its last segment is
					// looked up, for example "folder/sub/Greeting" becomes "Greeting"; Cast throws
					// InvalidCastException if the found item is not a FreeStringDataItem.
					var FreeStringReturnValueReferencesValueStringListData =
						FreeStringReturnValueReferencesValueStringList
						.Select(laterName => laterName.Split('/').Last())
						.Select(laterName => model.FindSelfOrChildByName(laterName))
						.Cast<FreeStringDataItem>()
						.ToList();

					var hopeItsOneOfTheReferencedValues =
						FreeStringReturnValueReferencesValueListData
						.Concat(FreeStringReturnValueReferencesValueStringListData)
						.ToList();

					// Value becomes null when no reference was given and the lone item when one
					// was; two or more combined entries, counting both lists, make SingleOrDefault
					// throw InvalidOperationException.
					newCObj.Value = hopeItsOneOfTheReferencedValues
						.SingleOrDefault();
				});

			return newCObj;
		}

		/// <summary>
		/// Same two-phase loading as the free-string loader, reading listReturnValueReferencesValue
		/// and resolving to a ListDataItem.
		/// </summary>
		private ListReturnValue LoadListReturnValue(XElement element, List<Action<CarbonModel>> loadActions)
		{
			var newCObj = new ListReturnValue();

			newCObj.DomainInstanceId = Guid.Parse(
				element
				.Attributes()
				.Single(a => a.Name.LocalName == "Id")
				.Value);

			var returnName =
				element
				.Attributes()
				.Where(a => a.Name.LocalName == "returnName")
				.Select(a => a.Value);

			if (returnName.Count() == 0)
			{
				newCObj.ReturnName = null;
			}
			else
			{
				newCObj.ReturnName = returnName.Single();
			}

			var name =
				element
				.Attributes()
				.Where(a => a.Name.LocalName == "name")
				.Select(a => a.Value);

			if (name.Count() == 0)
			{
				newCObj.Name = null;
			}
			else
			{
				newCObj.Name = name.Single();
			}

			var ListReturnValueReferencesValueList =
				element
				.Elements().Where(e => e.Name.LocalName == "value")
				.SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "listReturnValueReferencesValue")
				.SelectMany(e => e.Elements())
				.SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id")
				.Select(a => Guid.Parse(a.Value))
				.ToList();

			var ListReturnValueReferencesValueStringList =
				element
				.Elements().Where(e => e.Name.LocalName == "value")
				.SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "listReturnValueReferencesValue")
				.SelectMany(e => e.Elements())
				.SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name")
				.Select(a => a.Value)
				.ToList();

			loadActions.Add((model) =>
				{
					var ListReturnValueReferencesValueListData =
						ListReturnValueReferencesValueList
						.Select(id => model.FindSelfOrChildByDomainInstanceId(id))
						.Cast<ListDataItem>()
						.ToList();

					// Only the last path segment of each name is looked up, and any found item
					// that is not a ListDataItem makes Cast throw.
					var ListReturnValueReferencesValueStringListData =
						ListReturnValueReferencesValueStringList
						.Select(laterName => laterName.Split('/').Last())
						.Select(laterName => model.FindSelfOrChildByName(laterName))
						.Cast<ListDataItem>()
						.ToList();

					var hopeItsOneOfTheReferencedValues =
						ListReturnValueReferencesValueListData
						.Concat(ListReturnValueReferencesValueStringListData)
						.ToList();

					// Null with no references, the item with one, an exception with more than one.
					newCObj.Value = hopeItsOneOfTheReferencedValues
						.SingleOrDefault();
				});

			return newCObj;
		}

		/// <summary>
		/// Same two-phase loading again, reading booleanReturnValueReferencesValue and resolving to
		/// a BooleanDataItem.
		/// </summary>
		private BooleanReturnValue LoadBooleanReturnValue(XElement element, List<Action<CarbonModel>> loadActions)
		{
			var newCObj = new BooleanReturnValue();

			newCObj.DomainInstanceId = Guid.Parse(
				element
				.Attributes()
				.Single(a => a.Name.LocalName == "Id")
				.Value);

			var returnName =
				element
				.Attributes()
				.Where(a => a.Name.LocalName == "returnName")
				.Select(a => a.Value);

			if (returnName.Count() == 0)
			{
				newCObj.ReturnName = null;
			}
			else
			{
				newCObj.ReturnName = returnName.Single();
			}

			var name =
				element
				.Attributes()
				.Where(a => a.Name.LocalName == "name")
				.Select(a => a.Value);

			if (name.Count() == 0)
			{
				newCObj.Name = null;
			}
			else
			{
				newCObj.Name = name.Single();
			}

			// Id references are parsed when the element is read, so a malformed GUID fails here
			// rather than inside the deferred action.
			var BooleanReturnValueReferencesValueList =
				element
				.Elements().Where(e => e.Name.LocalName == "value")
				.SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "booleanReturnValueReferencesValue")
				.SelectMany(e => e.Elements())
				.SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id")
				.Select(a => Guid.Parse(a.Value))
				.ToList();

			var BooleanReturnValueReferencesValueStringList =
				element
				.Elements().Where(e => e.Name.LocalName == "value")
				.SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "booleanReturnValueReferencesValue")
				.SelectMany(e => e.Elements())
				.SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name")
				.Select(a => a.Value)
				.ToList();

			loadActions.Add((model) =>
				{
					var BooleanReturnValueReferencesValueListData =
						BooleanReturnValueReferencesValueList
						.Select(id => model.FindSelfOrChildByDomainInstanceId(id))
						.Cast<BooleanDataItem>()
						.ToList();

					// A name such as "a/b/Flag" is looked up as "Flag", and the result must be a
					// BooleanDataItem or Cast throws.
					var BooleanReturnValueReferencesValueStringListData =
						BooleanReturnValueReferencesValueStringList
						.Select(laterName => laterName.Split('/').Last())
						.Select(laterName => model.FindSelfOrChildByName(laterName))
						.Cast<BooleanDataItem>()
						.ToList();

					var hopeItsOneOfTheReferencedValues =
						BooleanReturnValueReferencesValueListData
						.Concat(BooleanReturnValueReferencesValueStringListData)
						.ToList();

					// As in the other loaders, at most one reference may be given across both
					// lists.
					newCObj.Value = hopeItsOneOfTheReferencedValues
						.SingleOrDefault();
				});

			return newCObj;
		}

	}
}
