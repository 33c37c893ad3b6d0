/*
 * Reads three kinds of presentation element from XML into model objects for the deserializer
 * class. Each loader requires an Id attribute, stored as DomainInstanceId. It then reads each
 * optional attribute, using a fixed default when the attribute is absent. References to other
 * model objects cannot be looked up while the document is still being read. So the loaders collect
 * the Ids and names first and append a closure to loadActions, and the caller must run those
 * closures with the finished CarbonModel. Nested value providers are loaded right away through
 * LoadValueProvider, which shares the same loadActions list.
 */
namespace CalveTor.Carbon {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public sealed partial class CarbonDeserializer {
        
        /// <summary>
        /// Builds the presentation from its attributes and queues one deferred step that resolves
        /// its single data item reference.
        /// </summary>
        private BarcodeCapturePresentation LoadBarcodeCapturePresentation(XElement element, List<Action<CarbonModel>> loadActions) {
            var model = new BarcodeCapturePresentation();
        
            // Exactly one attribute with local name Id must exist. Single throws if there is none,
            // or if two exist in different namespaces. Guid.Parse throws on malformed text.
            model.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
        
            // The query is deferred, so Count and Single each run it again and parse the value
            // twice. A value that is neither a BarcodeFormat member name nor a number makes
            // Enum.Parse throw, and matching is case-sensitive.
            var formatCount = from a in element.Attributes()
                              where a.Name.LocalName == "format"
                              select (BarcodeFormat)Enum.Parse(typeof(BarcodeFormat), a.Value);
        
            if (formatCount.Count() == 0) {
                // A missing attribute gives the enum's zero value.
                model.Format = default(BarcodeFormat);
            }
            else {
                model.Format = formatCount.Single();
            }
        
            var returnValueRegularExpressionCount = from a in element.Attributes()
                                                    where a.Name.LocalName == "returnValueRegularExpression"
                                                    select a.Value;
        
            if (returnValueRegularExpressionCount.Count() == 0) {
                model.ReturnValueRegularExpression = default(string);
            }
            else {
                model.ReturnValueRegularExpression = returnValueRegularExpressionCount.Single();
            }
        
            // bool.Parse accepts "true" or "false" in any letter case, with surrounding
            // whitespace. Values such as "1" or "yes" throw.
            var displayScannedValueCount = from a in element.Attributes()
                                           where a.Name.LocalName == "displayScannedValue"
                                           select bool.Parse(a.Value);
        
            if (displayScannedValueCount.Count() == 0) {
                model.DisplayScannedValue = false;
            }
            else {
                model.DisplayScannedValue = displayScannedValueCount.Single();
            }
        
            var captionCount = from a in element.Attributes()
                               where a.Name.LocalName == "caption"
                               select a.Value;
        
            if (captionCount.Count() == 0) {
                model.Caption = default(string);
            }
            else {
                model.Caption = captionCount.Single();
            }
        
            var descriptionCount = from a in element.Attributes()
                                   where a.Name.LocalName == "description"
                                   select a.Value;
        
            if (descriptionCount.Count() == 0) {
                model.Description = default(string);
            }
            else {
                model.Description = descriptionCount.Single();
            }
        
            var displayAreaCount = from a in element.Attributes()
                                   where a.Name.LocalName == "displayArea"
                                   select (PageArea)Enum.Parse(typeof(PageArea), a.Value);
        
            if (displayAreaCount.Count() == 0) {
                // Unlike the other enum default, a missing displayArea gives PageArea.Page rather
                // than the zero value.
                model.DisplayArea = PageArea.Page;
            }
            else {
                model.DisplayArea = displayAreaCount.Single();
            }
        
            var useMaterialCount = from a in element.Attributes()
                                   where a.Name.LocalName == "useMaterial"
                                   select bool.Parse(a.Value);
        
            if (useMaterialCount.Count() == 0) {
                model.UseMaterial = false;
            }
            else {
                model.UseMaterial = useMaterialCount.Single();
            }
        
            
        
            // Walks dataItem, then barcodeCapturePresentationReferencesDataItem, then each child
            // element, and collects the Id attribute of those children as Guids. Children without
            // an Id contribute nothing here.
            var barcodeCapturePresentationReferencesDataItemList = (from e1 in (from e1 in element.Elements() where e1.Name.LocalName == "dataItem" from e2 in e1.Elements() where e2.Name.LocalName == "barcodeCapturePresentationReferencesDataItem" from e3 in e2.Elements() select e3)
         from a1 in e1.Attributes() where a1.Name.LocalName == "Id"
                                                                    select a1.Value).Select(a => Guid.Parse(a)).ToList();
            
            // The same children are read again for a name attribute, keeping only the text after
            // the last '/'. For example, "Forms/Order/Item" becomes "Item", and a name without '/'
            // is kept whole.
            var barcodeCapturePresentationReferencesDataItemStringList = (from e1 in (from e1 in element.Elements() where e1.Name.LocalName == "dataItem" from e2 in e1.Elements() where e2.Name.LocalName == "barcodeCapturePresentationReferencesDataItem" from e3 in e2.Elements() select e3)
         from a1 in e1.Attributes() where a1.Name.LocalName == "name"
                                                                    select a1.Value).Select(laterName => laterName.Split('/').Last()).ToList();
            
            // The closure captures model and both lists, so the lookups happen only when the
            // caller invokes it with the completed CarbonModel.
            loadActions.Add((CarbonModel carbonModel) => {
                // Cast<DataItem> throws if a found object is not a DataItem.
                var barcodeCapturePresentationReferencesDataItemResolvedList = barcodeCapturePresentationReferencesDataItemList.Select(id => carbonModel.FindSelfOrChildByDomainInstanceId(id)).Cast<DataItem>().ToList();
                var barcodeCapturePresentationReferencesDataItemResolvedStringList = barcodeCapturePresentationReferencesDataItemStringList.Select(laterName => carbonModel.FindSelfOrChildByName(laterName)).Cast<DataItem>().ToList();
                var resolvedList = barcodeCapturePresentationReferencesDataItemResolvedList.Concat(barcodeCapturePresentationReferencesDataItemResolvedStringList).ToList();
                                // The Id matches and name matches together must number zero or
                                // one. Zero leaves DataItem null, and two or more make
                                // SingleOrDefault throw.
                                model.DataItem = resolvedList.SingleOrDefault();
                            
            });
                          
            return model;
        
        }
        
        /// <summary>
        /// Reads only scalar attributes and has no references, so nothing is added to loadActions.
        /// </summary>
        private SeparatorPresentation LoadSeparatorPresentation(XElement element, List<Action<CarbonModel>> loadActions) {
            var model = new SeparatorPresentation();
        
            model.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
        
            var horizontalLineCount = from a in element.Attributes()
                                      where a.Name.LocalName == "horizontalLine"
                                      select bool.Parse(a.Value);
        
            if (horizontalLineCount.Count() == 0) {
                model.HorizontalLine = false;
            }
            else {
                model.HorizontalLine = horizontalLineCount.Single();
            }
        
            // double.Parse uses the current culture's number format, so the decimal separator the
            // attribute needs depends on the running thread's culture.
            var heightCount = from a in element.Attributes()
                              where a.Name.LocalName == "height"
                              select double.Parse(a.Value);
        
            if (heightCount.Count() == 0) {
                // A missing height gives 0.
                model.Height = 0;
            }
            else {
                model.Height = heightCount.Single();
            }
        
            var displayAreaCount = from a in element.Attributes()
                                   where a.Name.LocalName == "displayArea"
                                   select (PageArea)Enum.Parse(typeof(PageArea), a.Value);
        
            if (displayAreaCount.Count() == 0) {
                model.DisplayArea = PageArea.Page;
            }
            else {
                model.DisplayArea = displayAreaCount.Single();
            }
        
            var useMaterialCount = from a in element.Attributes()
                                   where a.Name.LocalName == "useMaterial"
                                   select bool.Parse(a.Value);
        
            if (useMaterialCount.Count() == 0) {
                model.UseMaterial = false;
            }
            else {
                model.UseMaterial = useMaterialCount.Single();
            }
        
                        
          
            return model;
     
        }
        

		/// <summary>
		/// Reads the name, loads the nested display text value provider right away, and queues one
		/// deferred step that resolves the referenced workflow.
		/// </summary>
		private WorkflowUploadPresentation LoadWorkflowUploadPresentation (XElement element, List<Action<CarbonModel>> loadActions) {
            var model = new WorkflowUploadPresentation();
        
            model.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
        
            var nameCount = from a in element.Attributes()
                            where a.Name.LocalName == "name"
                            select a.Value;
        
            if (nameCount.Count() == 0) {
                model.Name = default(string);
            }
            else {
                model.Name = nameCount.Single();
            }
          
                                  
                // Every value provider found is loaded before the count is checked, so all of them
                // run LoadValueProvider and may queue their own deferred steps.
                var displayTextValueProviderList = new List<ValueProvider>();
                
                // Path is displayTextValueProvider, then
                // workflowUploadPresentationHasDisplayTextValueProvider, then each child element.
                // Each child is treated as a value provider regardless of its element name.
                foreach (var valueProviderElement in from e1 in element.Elements() where e1.Name.LocalName == "displayTextValueProvider"
         from e2 in e1.Elements() where e2.Name.LocalName == "workflowUploadPresentationHasDisplayTextValueProvider"
         from e3 in e2.Elements() select e3) {
                    // The same loadActions list is passed down, so the provider's deferred steps
                    // are queued ahead of this presentation's workflow step.
                    var valueProvider = LoadValueProvider(valueProviderElement, loadActions);
                    displayTextValueProviderList.Add(valueProvider);
                 }
              
            // No provider leaves the property null, and more than one throws at this point.
            model.DisplayTextValueProvider = displayTextValueProviderList.SingleOrDefault();
            
              
              // Workflow references follow the same scheme as data item references: Ids come from
              // the children of workflow, then workflowUploadPresentationReferencesWorkflow.
              var workflowUploadPresentationReferencesWorkflowList = (from e1 in (from e1 in element.Elements() where e1.Name.LocalName == "workflow" from e2 in e1.Elements() where e2.Name.LocalName == "workflowUploadPresentationReferencesWorkflow" from e3 in e2.Elements() select e3)
         from a1 in e1.Attributes() where a1.Name.LocalName == "Id"
                                                                    select a1.Value).Select(a => Guid.Parse(a)).ToList();
            
              // Names are reduced to the segment after the last '/', exactly as for data item
              // names.
              var workflowUploadPresentationReferencesWorkflowStringList = (from e1 in (from e1 in element.Elements() where e1.Name.LocalName == "workflow" from e2 in e1.Elements() where e2.Name.LocalName == "workflowUploadPresentationReferencesWorkflow" from e3 in e2.Elements() select e3)
         from a1 in e1.Attributes() where a1.Name.LocalName == "name"
                                                                    select a1.Value).Select(laterName => laterName.Split('/').Last()).ToList();
            
                loadActions.Add((CarbonModel carbonModel) => {
                // Cast<Workflow> throws if a matched object is some other model type.
                var workflowUploadPresentationReferencesWorkflowResolvedList = workflowUploadPresentationReferencesWorkflowList.Select(id => carbonModel.FindSelfOrChildByDomainInstanceId(id)).Cast<Workflow>().ToList();
                var workflowUploadPresentationReferencesWorkflowResolvedStringList = workflowUploadPresentationReferencesWorkflowStringList.Select(laterName => carbonModel.FindSelfOrChildByName(laterName)).Cast<Workflow>().ToList();
                var resolvedList = workflowUploadPresentationReferencesWorkflowResolvedList.Concat(workflowUploadPresentationReferencesWorkflowResolvedStringList).ToList();
                                // Zero matches leave Workflow null, and more than one Id or name
                                // match in total throws.
                                model.Workflow = resolvedList.SingleOrDefault();
                            
            });
                          
            
            return model;
        }

	}
}
