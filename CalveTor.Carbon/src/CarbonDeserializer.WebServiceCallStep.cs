/*
 * Turns XML elements into model objects for vehicle-identification value providers and web-service
 * call steps. Each loader reads the required "Id" attribute and the optional scalar attributes,
 * using a default when one is absent. Owned children are built at once by recursing through nested
 * wrapper elements. References to other model objects are left for later: the loader adds closures
 * to loadActions, and each closure takes the finished CarbonModel and finds its targets by Guid or
 * by the last segment of a slash-separated name, so these closures must run only after the whole
 * model has been loaded.
 */
namespace CalveTor.Carbon {
	using System;
	using System.Collections.Generic;
	using System.CodeDom.Compiler;
	using System.Linq;
	using System.Xml.Linq;



	public sealed partial class CarbonDeserializer {

		/// <summary>
		/// Builds a VehicleIdentificationValueProvider from its scalar attributes and registers one
		/// deferred action that resolves the VehicleIdentificationDataItem it refers to.
		/// </summary>
		private VehicleIdentificationValueProvider LoadVehicleIdentificationValueProvider( XElement element, List<Action<CarbonModel>> loadActions ) {
			var newObject = new VehicleIdentificationValueProvider();

			// The Id attribute is mandatory: Single throws if it is missing or if two attributes
			// share the local name under different namespaces, and Guid.Parse throws on a
			// malformed value.
			newObject.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);

			// The query is lazy, so Count() and Single() each enumerate it again and repeat the
			// parse; bool.Parse ignores case and throws on anything other than true or false.
			var convertToStringAttributeList = element.Attributes().Where( a => a.Name.LocalName == "convertToString" ).Select( a => bool.Parse( a.Value ) );
			if (convertToStringAttributeList.Count() == 0) { 
				newObject.ConvertToString = default(bool); 
			} else { 
				newObject.ConvertToString = convertToStringAttributeList.Single(); 
			}

			// Enum.Parse here is case-sensitive, also accepts a numeric string, and throws for a
			// name that is not a VehicleIdentificationValue member.
			var valueSelectorAttributeList = element.Attributes().Where( a => a.Name.LocalName == "valueSelector" ).Select( a => (VehicleIdentificationValue)Enum.Parse(typeof(VehicleIdentificationValue), a.Value) );
			if (valueSelectorAttributeList.Count() == 0) { 
				newObject.ValueSelector = default(VehicleIdentificationValue); 
			} else { 
				newObject.ValueSelector = valueSelectorAttributeList.Single(); 
			}

			var normalizeAttributeList = element.Attributes().Where( a => a.Name.LocalName == "normalize" ).Select( a => bool.Parse( a.Value ) );
			if (normalizeAttributeList.Count() == 0) { 
				newObject.Normalize = default(bool); 
			} else { 
				newObject.Normalize = normalizeAttributeList.Single(); 
			}

			// With no index attribute, Index stays 0, so it cannot be told apart from an explicit
			// index="0".
			var indexAttributeList = element.Attributes().Where( a => a.Name.LocalName == "index" ).Select( a => int.Parse( a.Value ) );
			if (indexAttributeList.Count() == 0) { 
				newObject.Index = default(int); 
			} else { 
				newObject.Index = indexAttributeList.Single(); 
			}

			// Follows the path vehicleIdentificationDataItem /
			// vehicleIdentificationValueProviderReferencesVehicleIdentificationDataItem / any
			// element, and collects the Id attributes of those innermost elements.
			var vehicleIdentificationValueProviderReferencesVehicleIdentificationDataItemList = element.Elements().Where(e => e.Name.LocalName == "vehicleIdentificationDataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "vehicleIdentificationValueProviderReferencesVehicleIdentificationDataItem" ).SelectMany(e => e.Elements() ).SelectMany( e => e.Attributes() ).Where(a => a.Name.LocalName == "Id" ).Select( a => Guid.Parse( a.Value ) ).ToList();

			// Uses the same path as above but collects name attributes; an innermost element that
			// carries both Id and name adds an entry to each list, which yields two resolved
			// items.
			var vehicleIdentificationValueProviderReferencesVehicleIdentificationDataItemStringList = element.Elements().Where(e => e.Name.LocalName == "vehicleIdentificationDataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "vehicleIdentificationValueProviderReferencesVehicleIdentificationDataItem" ).SelectMany(e => e.Elements() ).SelectMany( e => e.Attributes() ).Where(a => a.Name.LocalName == "name" ).Select( a => a.Value ).ToList();

		    // Resolution waits until the model is complete, because the referenced item may appear
		    // later in the document than this provider.
		    loadActions.Add( 
		        model => {
					var vehicleIdentificationDataItemList = new List<VehicleIdentificationDataItem>();
					vehicleIdentificationDataItemList.AddRange(
						vehicleIdentificationValueProviderReferencesVehicleIdentificationDataItemList
							.Select( id => model.FindSelfOrChildByDomainInstanceId( id ) ).Cast<VehicleIdentificationDataItem>()
					);
					// Only the text after the last '/' is used, so a reference such as "a/b/item"
					// is looked up as "item"; Cast throws if the object found is not a
					// VehicleIdentificationDataItem.
					vehicleIdentificationDataItemList.AddRange(
						vehicleIdentificationValueProviderReferencesVehicleIdentificationDataItemStringList
							.Select( laterName => laterName.Split( '/' ).Last() )
							.Select( name => model.FindSelfOrChildByName(name as string ) ).Cast<VehicleIdentificationDataItem>()
					);

					// No references leave the property null; more than one makes SingleOrDefault
					// throw when the action runs, not during the first pass.
					newObject.VehicleIdentificationDataItem = vehicleIdentificationDataItemList.SingleOrDefault();
		        }
		    );

			return newObject;
		}

		/// <summary>
		/// Builds a WebServiceCallStep: scalar attributes, owned return values, input parameters
		/// and URI value provider are loaded at once, while NextStep and FailedStep are set by
		/// deferred actions.
		/// </summary>
		private WebServiceCallStep LoadWebServiceCallStep( XElement element, List<Action<CarbonModel>> loadActions ) {
			var newObject = new WebServiceCallStep();

			newObject.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);

			var serviceCallContextAttributeList = element.Attributes().Where( a => a.Name.LocalName == "serviceCallContext" ).Select( a => a.Value );
			if (serviceCallContextAttributeList.Count() == 0) { 
				newObject.ServiceCallContext = default(string); 
			} else { 
				newObject.ServiceCallContext = serviceCallContextAttributeList.Single(); 
			}

			var allowBackNavigationAttributeList = element.Attributes().Where( a => a.Name.LocalName == "allowBackNavigation" ).Select( a => bool.Parse( a.Value ) );
			if (allowBackNavigationAttributeList.Count() == 0) { 
				// Unlike the other booleans in this file, a missing allowBackNavigation attribute
				// means true rather than false.
				newObject.AllowBackNavigation = true; 
			} else { 
				newObject.AllowBackNavigation = allowBackNavigationAttributeList.Single(); 
			}

			var nameAttributeList = element.Attributes().Where( a => a.Name.LocalName == "name" ).Select( a => a.Value );
			if (nameAttributeList.Count() == 0) { 
				newObject.Name = default(string); 
			} else { 
				newObject.Name = nameAttributeList.Single(); 
			}

			var returnValues = new List<ReturnValue>();
			// Children are loaded in document order, and each child loader can add its own actions
			// to the same loadActions list, so the list follows the order of the document.
			foreach( var childElement in element.Elements().Where(e => e.Name.LocalName == "returnValues").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "webServiceCallStepHasReturnValues" ).SelectMany(e => e.Elements() ) ) {
				var childObject = LoadReturnValue( childElement, loadActions );
				returnValues.Add( childObject );
			}
			newObject.ReturnValues = returnValues;

			var inputParameters = new List<InputParameter>();
			foreach( var childElement in element.Elements().Where(e => e.Name.LocalName == "inputParameters").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "webServiceCallStepHasInputParameters" ).SelectMany(e => e.Elements() ) ) {
				var childObject = LoadInputParameter( childElement, loadActions );
				inputParameters.Add( childObject );
			}
			newObject.InputParameters = inputParameters;
			var uriValueProviderList = new List<ValueProvider>();
			foreach( var childElement in element.Elements().Where(e => e.Name.LocalName == "uriValueProvider").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "webServiceCallStepHasUriValueProvider" ).SelectMany(e => e.Elements() ) ) {
				var childObject = LoadValueProvider( childElement, loadActions );
				uriValueProviderList.Add( childObject );
			}
			// Unlike the deferred references, a second URI value provider makes SingleOrDefault
			// throw right away during this load.
			newObject.UriValueProvider = uriValueProviderList.SingleOrDefault();

			var webServiceCallStepReferencesNextStepList = element.Elements().Where(e => e.Name.LocalName == "nextStep").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "webServiceCallStepReferencesNextStep" ).SelectMany(e => e.Elements() ).SelectMany( e => e.Attributes() ).Where(a => a.Name.LocalName == "Id" ).Select( a => Guid.Parse( a.Value ) ).ToList();

			var webServiceCallStepReferencesNextStepStringList = element.Elements().Where(e => e.Name.LocalName == "nextStep").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "webServiceCallStepReferencesNextStep" ).SelectMany(e => e.Elements() ).SelectMany( e => e.Attributes() ).Where(a => a.Name.LocalName == "name" ).Select( a => a.Value ).ToList();

		    loadActions.Add( 
		        model => {
					// Resolves the next step in the same way as the data-item reference above: ids
					// first, then names, with at most one result allowed.
					var stepList = new List<Step>();
					stepList.AddRange(
						webServiceCallStepReferencesNextStepList
							.Select( id => model.FindSelfOrChildByDomainInstanceId( id ) ).Cast<Step>()
					);
					stepList.AddRange(
						webServiceCallStepReferencesNextStepStringList
							.Select( laterName => laterName.Split( '/' ).Last() )
							.Select( name => model.FindSelfOrChildByName(name as string ) ).Cast<Step>()
					);

					newObject.NextStep = stepList.SingleOrDefault();
		        }
		    );
			// The failed-step reference is read from the failedStep wrapper using the same Id/name
			// pattern as nextStep.
			var webServiceCallStepReferencesFailedStepList = element.Elements().Where(e => e.Name.LocalName == "failedStep").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "webServiceCallStepReferencesFailedStep" ).SelectMany(e => e.Elements() ).SelectMany( e => e.Attributes() ).Where(a => a.Name.LocalName == "Id" ).Select( a => Guid.Parse( a.Value ) ).ToList();

			var webServiceCallStepReferencesFailedStepStringList = element.Elements().Where(e => e.Name.LocalName == "failedStep").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "webServiceCallStepReferencesFailedStep" ).SelectMany(e => e.Elements() ).SelectMany( e => e.Attributes() ).Where(a => a.Name.LocalName == "name" ).Select( a => a.Value ).ToList();

		    loadActions.Add( 
		        model => {
					var stepList = new List<Step>();
					stepList.AddRange(
						webServiceCallStepReferencesFailedStepList
							.Select( id => model.FindSelfOrChildByDomainInstanceId( id ) ).Cast<Step>()
					);
					stepList.AddRange(
						webServiceCallStepReferencesFailedStepStringList
							.Select( laterName => laterName.Split( '/' ).Last() )
							.Select( name => model.FindSelfOrChildByName(name as string ) ).Cast<Step>()
					);

					// FailedStep stays null when the element has no failedStep reference.
					newObject.FailedStep = stepList.SingleOrDefault();
		        }
		    );

			return newObject;
		}

		/// <summary>
		/// Picks the concrete loader by the element's local name, for example "booleanReturnValue"
		/// goes to LoadBooleanReturnValue; the names are distinct, so at most one branch matches.
		/// </summary>
		private ReturnValue LoadReturnValue( XElement element, List<Action<CarbonModel>> loadActions ) {
			ReturnValue result = null;
			var localName = element.Name.LocalName;

			if( localName == "freeStringReturnValue" ) {
				result = LoadFreeStringReturnValue( element, loadActions );
			}

			if( localName == "listReturnValue" ) {
				result = LoadListReturnValue( element, loadActions );
			}

			if( localName == "booleanReturnValue" ) {
				result = LoadBooleanReturnValue( element, loadActions );
			}

			if( localName == "selectionReturnValue" ) {
				result = LoadSelectionReturnValue( element, loadActions );
			}

			if( localName == "choiceReturnValue" ) {
				result = LoadChoiceReturnValue( element, loadActions );
			}

			if( localName == "guidReturnValue" ) {
				result = LoadGuidReturnValue( element, loadActions );
			}

			if( localName == "vehicleDamageReturnValue" ) {
				result = LoadVehicleDamageReturnValue( element, loadActions );
			}

			// An unrecognized element name returns null, and LoadWebServiceCallStep adds that null
			// to ReturnValues as it is.
			return result;
		}
    }
}
