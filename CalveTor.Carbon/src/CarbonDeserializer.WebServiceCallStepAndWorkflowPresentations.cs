namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Linq;
    using System.Xml.Linq;
    
    
    /// <summary>
    /// Deserializer of Carbon to read documents as XML
    /// </summary>
    public sealed partial class CarbonDeserializer
    {
		
		#region webServiceCallStepPresentationClassLoaders
		/// <summary>
		/// Reads one WebServiceCallStepPresentation element. Its step reference is resolved later
		/// by an action added to loadActions and run with the whole CarbonModel, since the step may
		/// not be loaded yet.
		/// </summary>
		private WebServiceCallStepPresentation LoadWebServiceCallStepPresentation(XElement element, List<Action<CarbonModel>> loadActions)
		{
			var instance = new WebServiceCallStepPresentation();
			// Id is required. Single throws when it is missing or given twice. Attributes match by
			// local name, so a namespace prefix makes no difference.
			instance.DomainInstanceId = Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
			
				// Each optional attribute falls back to the default below when absent and makes
				// Single throw when repeated. Boolean.Parse accepts only true or false, in any
				// case.
				var autoSubmits = element.Attributes().Where(a => a.Name.LocalName == "autoSubmit").Select(a => Boolean.Parse(a.Value));
				if (autoSubmits.Count() == 0)
					instance.AutoSubmit = false;
				else
					instance.AutoSubmit = autoSubmits.Single();
				var submitActionTexts = element.Attributes().Where(a => a.Name.LocalName == "submitActionText").Select(a => a.Value);
				// A missing submitActionText becomes "Submit" and a missing autoAdvance becomes
				// true; the other options default to false or null.
				if (submitActionTexts.Count() == 0)
					instance.SubmitActionText = "Submit";
				else
					instance.SubmitActionText = submitActionTexts.Single();
				var captions = element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value);
				if (captions.Count() == 0)
					instance.Caption = null;
				else
					instance.Caption = captions.Single();
				var autoAdvances = element.Attributes().Where(a => a.Name.LocalName == "autoAdvance").Select(a => Boolean.Parse(a.Value));
				if (autoAdvances.Count() == 0)
					instance.AutoAdvance = true;
				else
					instance.AutoAdvance = autoAdvances.Single();
				var actionPerformeds = element.Attributes().Where(a => a.Name.LocalName == "actionPerformed").Select(a => a.Value);
				if (actionPerformeds.Count() == 0)
					instance.ActionPerformed = null;
				else
					instance.ActionPerformed = actionPerformeds.Single();
				var names = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
				if (names.Count() == 0)
					instance.Name = null;
				else
					instance.Name = names.Single();
			
			var presentationItems = new List<PresentationItem>();
			// Every child of each link element is one item, loaded in document order.
			foreach (var presentationItem in element.Elements().Where(e => e.Name.LocalName == "presentationItems").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "webServiceCallStepPresentationHasPresentationItems").SelectMany(e => e.Elements()))
			{
				var loadedPresentationItem = LoadPresentationItem(presentationItem, loadActions);
				presentationItems.Add(loadedPresentationItem);
			}
			instance.PresentationItems = presentationItems;
			
			// A reference may give its step by Id or by name, so both lists are read and either
			// form resolves.
			var webServiceCallStepsIdList = element.Elements().Where(e => e.Name.LocalName == "webServiceCallStep").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "webServiceCallStepPresentationReferencesWebServiceCallStep").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => Guid.Parse(a.Value)).ToList();
			var webServiceCallStepsNameList = element.Elements().Where(e => e.Name.LocalName == "webServiceCallStep").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "webServiceCallStepPresentationReferencesWebServiceCallStep").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
			
			loadActions.Add(
				
				(CarbonModel model) =>
				{
					var webServiceCallStepsLoadedById = webServiceCallStepsIdList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<WebServiceCallStep>().ToList();
					// Only the part after the last '/' is looked up, so "a/b/Step" is found as
					// "Step".
					var webServiceCallStepsLoadedByName = webServiceCallStepsNameList.Select(laterName => laterName.Split(new[] { '/' }).Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<WebServiceCallStep>().ToList();
					
					var webServiceCallSteps = webServiceCallStepsLoadedById.Concat(webServiceCallStepsLoadedByName).ToList();
					// Null when no reference is given. SingleOrDefault throws if more than one
					// resolves, counting Id and name references together.
					instance.WebServiceCallStep = webServiceCallSteps.SingleOrDefault();
				});
			
			return instance;
		}
		#endregion
		
		#region workflowPresentationClassLoaders
		/// <summary>
		/// Same reading as for WebServiceCallStepPresentation, with the workflow reference resolved
		/// later through loadActions.
		/// </summary>
		private WorkflowPresentation LoadWorkflowPresentation(XElement element, List<Action<CarbonModel>> loadActions)
		{
			var instance = new WorkflowPresentation();
			instance.DomainInstanceId = Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
			
				var displayNames = element.Attributes().Where(a => a.Name.LocalName == "displayName").Select(a => a.Value);
				if (displayNames.Count() == 0)
					instance.DisplayName = null;
				else
					instance.DisplayName = displayNames.Single();
				var groupDisplayNames = element.Attributes().Where(a => a.Name.LocalName == "groupDisplayName").Select(a => a.Value);
				if (groupDisplayNames.Count() == 0)
					instance.GroupDisplayName = null;
				else
					instance.GroupDisplayName = groupDisplayNames.Single();
				// Int32.Parse throws on text that is not a whole number. A missing order or
				// groupOrder is 0.
				var orders = element.Attributes().Where(a => a.Name.LocalName == "order").Select(a => Int32.Parse(a.Value));
				if (orders.Count() == 0)
					instance.Order = 0;
				else
					instance.Order = orders.Single();
				var groupOrders = element.Attributes().Where(a => a.Name.LocalName == "groupOrder").Select(a => Int32.Parse(a.Value));
				if (groupOrders.Count() == 0)
					instance.GroupOrder = 0;
				else
					instance.GroupOrder = groupOrders.Single();
				var names = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
				if (names.Count() == 0)
					instance.Name = null;
				else
					instance.Name = names.Single();
			
			var workflowsIdList = element.Elements().Where(e => e.Name.LocalName == "workflow").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "workflowPresentationReferencesWorkflow").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => Guid.Parse(a.Value)).ToList();
			var workflowsNameList = element.Elements().Where(e => e.Name.LocalName == "workflow").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "workflowPresentationReferencesWorkflow").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
			
			loadActions.Add(
				
				(CarbonModel model) =>
				{
					var workflowsLoadedById = workflowsIdList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<Workflow>().ToList();
					// Only the part after the last '/' is looked up, so "a/b/Flow" is found as
					// "Flow".
					var workflowsLoadedByName = workflowsNameList.Select(laterName => laterName.Split(new[] { '/' }).Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<Workflow>().ToList();
					
					var workflows = workflowsLoadedById.Concat(workflowsLoadedByName).ToList();
					// Null when no reference is given. SingleOrDefault throws if more than one
					// resolves by Id and name together.
					instance.Workflow = workflows.SingleOrDefault();
				});
			
			return instance;
		}
		#endregion
    }
}
