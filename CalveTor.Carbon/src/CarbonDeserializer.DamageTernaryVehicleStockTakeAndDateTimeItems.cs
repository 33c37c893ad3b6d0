/*
 * Builds data-item and validation model objects from System.Xml.Linq elements, matching elements
 * and attributes by local name only, so namespace prefixes are ignored. Each item loader creates a
 * fresh object, reads the required "Id" attribute as a Guid and then reads optional attributes,
 * defaulting a missing bool to false and a missing string to null. Child validations are chosen by
 * element name through small dispatchers. A reference to a global validation cannot be resolved
 * while loading, so its loader stores ids and names and appends a callback to loadActions. The
 * caller must run those callbacks against the finished CarbonModel.
 */
namespace CalveTor.Carbon {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.CodeDom.Compiler;
	using CalveTor.Aluminum.Messaging.Messages;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;


	public sealed partial class CarbonDeserializer 
	{
		/// <summary>
		/// Reads only attributes and has no children, so loadActions is passed in but never used
		/// here.
		/// </summary>
		private  VehicleDamageDataItem LoadVehicleDamageDataItem(System.Xml.Linq.XElement element, List<Action<CarbonModel>> loadActions) {
			VehicleDamageDataItem result = new VehicleDamageDataItem();

            // Id is mandatory: Single throws if no attribute has the local name "Id", and
            // Guid.Parse throws on malformed text.
            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			
            // The query is deferred, and the following Count and Single each enumerate it.
            // bool.Parse therefore runs on every pass and throws FormatException for any text
            // other than true or false, compared case-insensitively.
            var excludeFromWorkflowDataQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "excludeFromWorkflowData"
				select
					bool.Parse(a.Value);

			// Absent gives false and one attribute gives its parsed value. Two attributes sharing
			// the local name in different namespaces make Single throw.
			var excludeFromWorkflowData = excludeFromWorkflowDataQueryResults.Count() == 0 ? false : excludeFromWorkflowDataQueryResults.Single();
			result.ExcludeFromWorkflowData = excludeFromWorkflowData;
			
            var autoAdvanceWhenSetQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "autoAdvanceWhenSet"
				select
					bool.Parse(a.Value);

			var autoAdvanceWhenSet = autoAdvanceWhenSetQueryResults.Count() == 0 ? false : autoAdvanceWhenSetQueryResults.Single();
			result.AutoAdvanceWhenSet = autoAdvanceWhenSet;
			
            var obsoleteQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "obsolete"
				select
					a.Value;

			// A missing attribute yields null rather than an empty string, so "not given" stays
			// distinguishable from an explicitly empty value.
			var obsolete = obsoleteQueryResults.Count() == 0 ? null : obsoleteQueryResults.Single();
			result.Obsolete = obsolete;

			var nameQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "name"
				select
					a.Value;

			var name = nameQueryResults.Count() == 0 ? null : nameQueryResults.Single();
			result.Name = name;

			return result;
		}

		/// <summary>
		/// Reads the same shared attributes as the other items plus four ternary-specific ones. The
		/// three value strings are stored as raw text without parsing.
		/// </summary>
		private  TernaryDataItem LoadTernaryDataItem(System.Xml.Linq.XElement element, List<Action<CarbonModel>> loadActions) {
			TernaryDataItem result = new TernaryDataItem();

            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			
            var storeStringValuesQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "storeStringValues"
				select
					bool.Parse(a.Value);

			// For example, storeStringValues="True" gives true, and omitting the attribute gives
			// false.
			var storeStringValues = storeStringValuesQueryResults.Count() == 0 ? false : storeStringValuesQueryResults.Single();
			result.StoreStringValues = storeStringValues;
			
            var falseValueQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "falseValue"
				select
					a.Value;

			var falseValue = falseValueQueryResults.Count() == 0 ? null : falseValueQueryResults.Single();
			result.FalseValue = falseValue;
			
            var trueValueQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "trueValue"
				select
					a.Value;

			var trueValue = trueValueQueryResults.Count() == 0 ? null : trueValueQueryResults.Single();
			result.TrueValue = trueValue;
			
            var ternaryValueQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "ternaryValue"
				select
					a.Value;

			// ternaryValue is kept exactly as written. Nothing here checks it against trueValue or
			// falseValue.
			var ternaryValue = ternaryValueQueryResults.Count() == 0 ? null : ternaryValueQueryResults.Single();
			result.TernaryValue = ternaryValue;
			
            var excludeFromWorkflowDataQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "excludeFromWorkflowData"
				select
					bool.Parse(a.Value);

			var excludeFromWorkflowData = excludeFromWorkflowDataQueryResults.Count() == 0 ? false : excludeFromWorkflowDataQueryResults.Single();
			result.ExcludeFromWorkflowData = excludeFromWorkflowData;
			
            var autoAdvanceWhenSetQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "autoAdvanceWhenSet"
				select
					bool.Parse(a.Value);

			var autoAdvanceWhenSet = autoAdvanceWhenSetQueryResults.Count() == 0 ? false : autoAdvanceWhenSetQueryResults.Single();
			result.AutoAdvanceWhenSet = autoAdvanceWhenSet;
			
            var obsoleteQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "obsolete"
				select
					a.Value;

			var obsolete = obsoleteQueryResults.Count() == 0 ? null : obsoleteQueryResults.Single();
			result.Obsolete = obsolete;

			var nameQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "name"
				select
					a.Value;

			var name = nameQueryResults.Count() == 0 ? null : nameQueryResults.Single();
			result.Name = name;

			return result;
		}

		/// <summary>
		/// Reads the shared attributes and also builds the child validation list, passing
		/// loadActions down so nested references can register deferred resolution.
		/// </summary>
		private  VehicleIdentificationDataItem LoadVehicleIdentificationDataItem(System.Xml.Linq.XElement element, List<Action<CarbonModel>> loadActions) {
			VehicleIdentificationDataItem result = new VehicleIdentificationDataItem();

            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			
            var excludeFromWorkflowDataQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "excludeFromWorkflowData"
				select
					bool.Parse(a.Value);

			var excludeFromWorkflowData = excludeFromWorkflowDataQueryResults.Count() == 0 ? false : excludeFromWorkflowDataQueryResults.Single();
			result.ExcludeFromWorkflowData = excludeFromWorkflowData;
			
            var autoAdvanceWhenSetQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "autoAdvanceWhenSet"
				select
					bool.Parse(a.Value);

			var autoAdvanceWhenSet = autoAdvanceWhenSetQueryResults.Count() == 0 ? false : autoAdvanceWhenSetQueryResults.Single();
			result.AutoAdvanceWhenSet = autoAdvanceWhenSet;
			
            var obsoleteQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "obsolete"
				select
					a.Value;

			var obsolete = obsoleteQueryResults.Count() == 0 ? null : obsoleteQueryResults.Single();
			result.Obsolete = obsolete;

			var nameQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "name"
				select
					a.Value;

			var name = nameQueryResults.Count() == 0 ? null : nameQueryResults.Single();
			result.Name = name;

			// initialize one-to-many
			var vehicleIdentificationValidations =
		        from e1 in element.Elements()
		            where e1.Name.LocalName == "vehicleIdentificationValidations"
		        from e2 in e1.Elements()
		            where e2.Name.LocalName == "vehicleIdentificationDataItemHasVehicleIdentificationValidations"
		        from e3 in e2.Elements() 
		        select e3;
			// The query above walks three levels: the container, its wrapper elements, and every
			// child of each wrapper, each child being one validation. Two wrappers with one child
			// each yield two entries. A missing container gives an empty list, never null.
			var vehicleIdentificationValidationList = new List<VehicleIdentificationValidation>();
			foreach (var item in vehicleIdentificationValidations) {
			    // An element name the dispatcher does not recognise comes back as null, and that
			    // null is still added to the list.
			    VehicleIdentificationValidation instance = LoadVehicleIdentificationValidation(item, loadActions);
				vehicleIdentificationValidationList.Add(instance);
            }
			result.VehicleIdentificationValidations = vehicleIdentificationValidationList;

			return result;
		}

		/// <summary>
		/// Chooses the loader by exact, case-sensitive local name. Any name without a case falls
		/// through and returns null instead of throwing.
		/// </summary>
		private  VehicleIdentificationValidation LoadVehicleIdentificationValidation(System.Xml.Linq.XElement element, List<Action<CarbonModel>> loadActions) {
			VehicleIdentificationValidation result = null;

			var name = element.Name.LocalName;
			switch (name) {
				case "vehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation":
					result = LoadVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(element, loadActions);
					break;
			}

			return result;
		}

		/// <summary>
		/// The referenced global validation lives elsewhere in the model and may not be loaded yet.
		/// Only its identifiers are read now, and the link is set later by a callback.
		/// </summary>
		private  VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation LoadVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(System.Xml.Linq.XElement element, List<Action<CarbonModel>> loadActions) {
			var result = new VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation();

			result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			
			// Collects the Id attribute of every element found under
			// globalVehicleIdentificationValidation and then its wrapper element.
			var vehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidationReferencesGlobalVehicleIdentificationValidationDomainInstanceIdQueryResults = 
				from e in element.Elements()
				where
					e.Name.LocalName == "globalVehicleIdentificationValidation"
				from e2 in e.Elements()
				where
					e2.Name.LocalName == "vehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidationReferencesGlobalVehicleIdentificationValidation"
				from e3 in e2.Elements()
				from a in e3.Attributes()
				where
					a.Name.LocalName == "Id"
				select
					Guid.Parse(a.Value);

			// ToList runs the query immediately, so any Guid.Parse error surfaces during loading.
			// The callback then captures a fixed list rather than a query over the element.
			var vehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidationReferencesGlobalVehicleIdentificationValidationDomainInstanceIdList =  vehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidationReferencesGlobalVehicleIdentificationValidationDomainInstanceIdQueryResults.ToList();
			// Collects name attributes along the same path, so a target can be referenced by name
			// as well as by id.
			var vehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidationReferencesGlobalVehicleIdentificationValidationNameQueryResults = 
				from e in element.Elements()
				where
					e.Name.LocalName == "globalVehicleIdentificationValidation"
				from e2 in e.Elements()
				where
					e2.Name.LocalName == "vehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidationReferencesGlobalVehicleIdentificationValidation"
				from e3 in e2.Elements()
				from a in e3.Attributes()
				where
					a.Name.LocalName == "name"
				select
					a.Value;

			var vehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidationReferencesGlobalVehicleIdentificationValidationNameList = vehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidationReferencesGlobalVehicleIdentificationValidationNameQueryResults.ToList();

			// Runs only when the caller invokes loadActions with the completed model. Until then
			// GlobalVehicleIdentificationValidation on the result stays unset.
			loadActions.Add(model => {
				var part0 = 
					from id in vehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidationReferencesGlobalVehicleIdentificationValidationDomainInstanceIdList
					select model.FindSelfOrChildByDomainInstanceId(id);

				// Names are treated as slash-separated paths and only the last segment is looked
				// up. For example, "group/sub/Check" is looked up as "Check", and a name with no
				// slash is used whole.
				var part1 = 
					from laterName in vehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidationReferencesGlobalVehicleIdentificationValidationNameList
					select laterName.Split('/').Last()
					into name
					select model.FindSelfOrChildByName(name);

				// Id matches come first, then name matches. Cast throws InvalidCastException if a
				// found object is not a GlobalVehicleIdentificationValidation.
				var allItems =	part0.Cast<GlobalVehicleIdentificationValidation>().ToList().Concat(
								part1.Cast<GlobalVehicleIdentificationValidation>())
								.ToList();
				// No ids or names leaves the property null. Exactly one entry sets it. Two or
				// more, such as both an id and a name, make SingleOrDefault throw
				// InvalidOperationException when the callback runs, not during loading.
				result.GlobalVehicleIdentificationValidation = allItems.SingleOrDefault();	
			});
			return result;
		}

		/// <summary>
		/// Reads only the shared attributes (Id, excludeFromWorkflowData, autoAdvanceWhenSet,
		/// obsolete, name) and has no children. loadActions is unused.
		/// </summary>
		private  StockTakeDataItem LoadStockTakeDataItem(System.Xml.Linq.XElement element, List<Action<CarbonModel>> loadActions) {
			StockTakeDataItem result = new StockTakeDataItem();

            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			
            var excludeFromWorkflowDataQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "excludeFromWorkflowData"
				select
					bool.Parse(a.Value);

			var excludeFromWorkflowData = excludeFromWorkflowDataQueryResults.Count() == 0 ? false : excludeFromWorkflowDataQueryResults.Single();
			result.ExcludeFromWorkflowData = excludeFromWorkflowData;
			
            var autoAdvanceWhenSetQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "autoAdvanceWhenSet"
				select
					bool.Parse(a.Value);

			var autoAdvanceWhenSet = autoAdvanceWhenSetQueryResults.Count() == 0 ? false : autoAdvanceWhenSetQueryResults.Single();
			result.AutoAdvanceWhenSet = autoAdvanceWhenSet;
			
            var obsoleteQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "obsolete"
				select
					a.Value;

			var obsolete = obsoleteQueryResults.Count() == 0 ? null : obsoleteQueryResults.Single();
			result.Obsolete = obsolete;

			var nameQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "name"
				select
					a.Value;

			var name = nameQueryResults.Count() == 0 ? null : nameQueryResults.Single();
			result.Name = name;

			return result;
		}

		/// <summary>
		/// Same shared attributes as the other simple items. No date or time specific attribute is
		/// read here, and loadActions is unused.
		/// </summary>
		private  DateTimeDataItem LoadDateTimeDataItem(System.Xml.Linq.XElement element, List<Action<CarbonModel>> loadActions) {
			DateTimeDataItem result = new DateTimeDataItem();

            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			
            var excludeFromWorkflowDataQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "excludeFromWorkflowData"
				select
					bool.Parse(a.Value);

			var excludeFromWorkflowData = excludeFromWorkflowDataQueryResults.Count() == 0 ? false : excludeFromWorkflowDataQueryResults.Single();
			result.ExcludeFromWorkflowData = excludeFromWorkflowData;
			
            var autoAdvanceWhenSetQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "autoAdvanceWhenSet"
				select
					bool.Parse(a.Value);

			var autoAdvanceWhenSet = autoAdvanceWhenSetQueryResults.Count() == 0 ? false : autoAdvanceWhenSetQueryResults.Single();
			result.AutoAdvanceWhenSet = autoAdvanceWhenSet;
			
            var obsoleteQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "obsolete"
				select
					a.Value;

			var obsolete = obsoleteQueryResults.Count() == 0 ? null : obsoleteQueryResults.Single();
			result.Obsolete = obsolete;

			var nameQueryResults = 
				from a in element.Attributes()
				where
					a.Name.LocalName == "name"
				select
					a.Value;

			var name = nameQueryResults.Count() == 0 ? null : nameQueryResults.Single();
			result.Name = name;

			return result;
		}

		/// <summary>
		/// Dispatcher for generic validations, following the same rule: the element's local name
		/// picks the loader, and an unmatched name returns null.
		/// </summary>
		private  GenericValidation LoadGenericValidation(System.Xml.Linq.XElement element, List<Action<CarbonModel>> loadActions) {
			GenericValidation result = null;

			var name = element.Name.LocalName;
			switch (name) {
				// Matched by exact local name. The element and loadActions are forwarded unchanged
				// so the chosen loader can register its own deferred work.
				case "genericValidationReferenceGlobalGenericValidation":
					result = LoadGenericValidationReferenceGlobalGenericValidation(element, loadActions);
					break;
			}

			return result;
		}

	}
}
