using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CalveTor.Carbon
{
   /// <summary>
   /// Provides methods to deserialize CarbonModel data files.
   /// </summary>
   public sealed partial class CarbonDeserializer
   {
      #region Direct load methods
      /// <summary>
      /// Reads a vehicle identification validation from attributes only. Each requires flag
      /// defaults to false and each message to null, except the reference message.
      /// </summary>
      private GlobalVehicleIdentificationCompleteValidation LoadGlobalVehicleIdentificationCompleteValidation(XElement element, List<System.Action<CarbonModel>> loadActions)
      {
         GlobalVehicleIdentificationCompleteValidation el = new GlobalVehicleIdentificationCompleteValidation();
         // Id is required: missing, repeated or non-GUID values throw.
         el.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);

         // Flags use bool.Parse, which accepts true or false in any case and throws on anything
         // else, including "1".
         var propertyValue_requiresScannedDisk = element.Attributes().Where(a => a.Name.LocalName == "requiresScannedDisk").Select(a => bool.Parse(a.Value));
         // Count() runs the lazy query, so a bad value throws here before Single() parses it
         // again.
         if (propertyValue_requiresScannedDisk.Count() == 0)
            el.RequiresScannedDisk = false;
         else
            el.RequiresScannedDisk = propertyValue_requiresScannedDisk.Single();

         // Like every flag here, absence and an explicit false load identically.
         var propertyValue_requiresNumberPlate = element.Attributes().Where(a => a.Name.LocalName == "requiresNumberPlate").Select(a => bool.Parse(a.Value));
         if (propertyValue_requiresNumberPlate.Count() == 0)
            el.RequiresNumberPlate = false;
         else
            el.RequiresNumberPlate = propertyValue_requiresNumberPlate.Single();

         var propertyValue_requiresVin = element.Attributes().Where(a => a.Name.LocalName == "requiresVin").Select(a => bool.Parse(a.Value));
         if (propertyValue_requiresVin.Count() == 0)
            el.RequiresVin = false;
         else
            el.RequiresVin = propertyValue_requiresVin.Single();

         var propertyValue_requiresBurnoutSelection = element.Attributes().Where(a => a.Name.LocalName == "requiresBurnoutSelection").Select(a => bool.Parse(a.Value));
         if (propertyValue_requiresBurnoutSelection.Count() == 0)
            el.RequiresBurnoutSelection = false;
         else
            el.RequiresBurnoutSelection = propertyValue_requiresBurnoutSelection.Single();

         var propertyValue_requiresScanCorrectSelection = element.Attributes().Where(a => a.Name.LocalName == "requiresScanCorrectSelection").Select(a => bool.Parse(a.Value));
         if (propertyValue_requiresScanCorrectSelection.Count() == 0)
            el.RequiresScanCorrectSelection = false;
         else
            el.RequiresScanCorrectSelection = propertyValue_requiresScanCorrectSelection.Single();

         // Messages are stored as given; absent ones are null rather than empty.
         var propertyValue_scannedDiskRequiredMessage = element.Attributes().Where(a => a.Name.LocalName == "scannedDiskRequiredMessage").Select(a => a.Value);
         if (propertyValue_scannedDiskRequiredMessage.Count() == 0)
            el.ScannedDiskRequiredMessage = null;
         else
            el.ScannedDiskRequiredMessage = propertyValue_scannedDiskRequiredMessage.Single();

         var propertyValue_numberPlateRequiredMessage = element.Attributes().Where(a => a.Name.LocalName == "numberPlateRequiredMessage").Select(a => a.Value);
         if (propertyValue_numberPlateRequiredMessage.Count() == 0)
            el.NumberPlateRequiredMessage = null;
         else
            el.NumberPlateRequiredMessage = propertyValue_numberPlateRequiredMessage.Single();

         var propertyValue_vinRequiredMessage = element.Attributes().Where(a => a.Name.LocalName == "vinRequiredMessage").Select(a => a.Value);
         if (propertyValue_vinRequiredMessage.Count() == 0)
            el.VinRequiredMessage = null;
         else
            el.VinRequiredMessage = propertyValue_vinRequiredMessage.Single();

         var propertyValue_burnoutSelectionRequiredMessage = element.Attributes().Where(a => a.Name.LocalName == "burnoutSelectionRequiredMessage").Select(a => a.Value);
         if (propertyValue_burnoutSelectionRequiredMessage.Count() == 0)
            el.BurnoutSelectionRequiredMessage = null;
         else
            el.BurnoutSelectionRequiredMessage = propertyValue_burnoutSelectionRequiredMessage.Single();

         var propertyValue_scanCorrectSelectionRequiredMessage = element.Attributes().Where(a => a.Name.LocalName == "scanCorrectSelectionRequiredMessage").Select(a => a.Value);
         if (propertyValue_scanCorrectSelectionRequiredMessage.Count() == 0)
            el.ScanCorrectSelectionRequiredMessage = null;
         else
            el.ScanCorrectSelectionRequiredMessage = propertyValue_scanCorrectSelectionRequiredMessage.Single();

         // Stored independently of RequiresNumberPlate; this loader sets both without checking how
         // they combine.
         var propertyValue_requiresNumberPlateIfIdentificationPossible = element.Attributes().Where(a => a.Name.LocalName == "requiresNumberPlateIfIdentificationPossible").Select(a => bool.Parse(a.Value));
         if (propertyValue_requiresNumberPlateIfIdentificationPossible.Count() == 0)
            el.RequiresNumberPlateIfIdentificationPossible = false;
         else
            el.RequiresNumberPlateIfIdentificationPossible = propertyValue_requiresNumberPlateIfIdentificationPossible.Single();

         var propertyValue_requiresReference = element.Attributes().Where(a => a.Name.LocalName == "requiresReference").Select(a => bool.Parse(a.Value));
         if (propertyValue_requiresReference.Count() == 0)
            el.RequiresReference = false;
         else
            el.RequiresReference = propertyValue_requiresReference.Single();

         var propertyValue_referenceRequiredMessage = element.Attributes().Where(a => a.Name.LocalName == "referenceRequiredMessage").Select(a => a.Value);
         // The only message with a built-in default. Only an absent attribute gets this text; any
         // attribute that is present replaces it, even an empty one.
         if (propertyValue_referenceRequiredMessage.Count() == 0)
            el.ReferenceRequiredMessage = "You need to supply a stock reference for this vehicle";
         else
            el.ReferenceRequiredMessage = propertyValue_referenceRequiredMessage.Single();

         var propertyValue_requiresReferenceIfIdentificationNotPossible = element.Attributes().Where(a => a.Name.LocalName == "requiresReferenceIfIdentificationNotPossible").Select(a => bool.Parse(a.Value));
         if (propertyValue_requiresReferenceIfIdentificationNotPossible.Count() == 0)
            el.RequiresReferenceIfIdentificationNotPossible = false;
         else
            el.RequiresReferenceIfIdentificationNotPossible = propertyValue_requiresReferenceIfIdentificationNotPossible.Single();

         // Shared validation attributes: an absent message is null and an absent negateAnswer is
         // false.
         var propertyValue_validationFailedMessage = element.Attributes().Where(a => a.Name.LocalName == "validationFailedMessage").Select(a => a.Value);
         if (propertyValue_validationFailedMessage.Count() == 0)
            el.ValidationFailedMessage = null;
         else
            el.ValidationFailedMessage = propertyValue_validationFailedMessage.Single();

         var propertyValue_negateAnswer = element.Attributes().Where(a => a.Name.LocalName == "negateAnswer").Select(a => bool.Parse(a.Value));
         if (propertyValue_negateAnswer.Count() == 0)
            el.NegateAnswer = false;
         else
            el.NegateAnswer = propertyValue_negateAnswer.Single();

         var propertyValue_name = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
         if (propertyValue_name.Count() == 0)
            el.Name = null;
         else
            el.Name = propertyValue_name.Single();

         return el;
      }
      /// <summary>
      /// Reads a prerequisite: its negation, how groups combine, and the nested condition groups.
      /// </summary>
      private ValidationPrerequisite LoadValidationPrerequisite(XElement element, List<System.Action<CarbonModel>> loadActions)
      {
         ValidationPrerequisite el = new ValidationPrerequisite();
         el.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);

         // Absent negateAnswer means false, the same as in the other loaders.
         var propertyValue_negateAnswer = element.Attributes().Where(a => a.Name.LocalName == "negateAnswer").Select(a => bool.Parse(a.Value));
         if (propertyValue_negateAnswer.Count() == 0)
            el.NegateAnswer = false;
         else
            el.NegateAnswer = propertyValue_negateAnswer.Single();

         // Enum.Parse is case-sensitive; an absent attribute means And.
         var propertyValue_groupsOperation = element.Attributes().Where(a => a.Name.LocalName == "groupsOperation").Select(a => (BinaryBooleanOperation)Enum.Parse(typeof(BinaryBooleanOperation), a.Value));
         if (propertyValue_groupsOperation.Count() == 0)
            el.GroupsOperation = BinaryBooleanOperation.And;
         else
            el.GroupsOperation = propertyValue_groupsOperation.Single();

         List<ConditionGroup> conditionGroups = new List<ConditionGroup>();
         // Elements() over a sequence merges all conditionGroups wrappers, so groups from several
         // wrappers end up in one list in document order.
         foreach (var containedElement in element.Elements().Where(e => e.Name.LocalName == "conditionGroups").Elements().Where(e => e.Name.LocalName == "validationPrerequisiteHasConditionGroups").Elements())
         {
            // Each group may add its own load actions to the shared list.
            var val = LoadConditionGroup(containedElement, loadActions);
            conditionGroups.Add(val);
         }

         // Never null: with no wrapper the list is empty.
         el.ConditionGroups = conditionGroups;


         return el;
      }
      /// <summary>
      /// Reads a presentation and its four child collections, each loaded eagerly in document
      /// order.
      /// </summary>
      private Presentation LoadPresentation(XElement element, List<System.Action<CarbonModel>> loadActions)
      {
         Presentation el = new Presentation();
         el.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);

         // Absent targets leave the enum's zero value, whether or not a member is named for it.
         var propertyValue_targets = element.Attributes().Where(a => a.Name.LocalName == "targets").Select(a => (PresentationTargets)Enum.Parse(typeof(PresentationTargets), a.Value));
         if (propertyValue_targets.Count() == 0)
            el.Targets = default(PresentationTargets);
         else
            el.Targets = propertyValue_targets.Single();

         // bool.Parse throws on values other than true or false.
         var propertyValue_useCustomCamera = element.Attributes().Where(a => a.Name.LocalName == "useCustomCamera").Select(a => bool.Parse(a.Value));
         if (propertyValue_useCustomCamera.Count() == 0)
            el.UseCustomCamera = false;
         else
            el.UseCustomCamera = propertyValue_useCustomCamera.Single();

         var propertyValue_name = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
         if (propertyValue_name.Count() == 0)
            el.Name = null;
         else
            el.Name = propertyValue_name.Single();


         List<StepPresentation> stepPresentations = new List<StepPresentation>();
         // Every child of the inner presentationHasStepPresentations wrapper is passed to
         // LoadStepPresentation, regardless of its name.
         foreach (var containedElement in element.Elements().Where(e => e.Name.LocalName == "stepPresentations").Elements().Where(e => e.Name.LocalName == "presentationHasStepPresentations").Elements())
         {
            // A failure in any child throws out of this method, so no partial presentation is
            // returned.
            var val = LoadStepPresentation(containedElement, loadActions);
            stepPresentations.Add(val);
         }

         // An empty list, not null, when the wrapper is missing; the same holds for the three
         // collections below.
         el.StepPresentations = stepPresentations;

         List<WorkflowUploadPresentation> workflowUploadPresentations = new List<WorkflowUploadPresentation>();
         // Same two-level wrapper walk as above; children keep document order.
         foreach (var containedElement in element.Elements().Where(e => e.Name.LocalName == "workflowUploadPresentations").Elements().Where(e => e.Name.LocalName == "presentationHasWorkflowUploadPresentations").Elements())
         {
            var val = LoadWorkflowUploadPresentation(containedElement, loadActions);
            workflowUploadPresentations.Add(val);
         }

         el.WorkflowUploadPresentations = workflowUploadPresentations;

         List<WebServiceCallStepPresentation> webServiceCallStepPresentations = new List<WebServiceCallStepPresentation>();
         foreach (var containedElement in element.Elements().Where(e => e.Name.LocalName == "webServiceCallStepPresentations").Elements().Where(e => e.Name.LocalName == "presentationHasWebServiceCallStepPresentations").Elements())
         {
            var val = LoadWebServiceCallStepPresentation(containedElement, loadActions);
            webServiceCallStepPresentations.Add(val);
         }

         el.WebServiceCallStepPresentations = webServiceCallStepPresentations;

         List<WorkflowPresentation> workflowPresentations = new List<WorkflowPresentation>();
         foreach (var containedElement in element.Elements().Where(e => e.Name.LocalName == "workflowPresentations").Elements().Where(e => e.Name.LocalName == "presentationHasWorkflowPresentations").Elements())
         {
            var val = LoadWorkflowPresentation(containedElement, loadActions);
            workflowPresentations.Add(val);
         }

         el.WorkflowPresentations = workflowPresentations;


         return el;
      }


      #endregion //Direct load methods
   }
}
