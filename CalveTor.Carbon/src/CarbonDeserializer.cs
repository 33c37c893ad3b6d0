#pragma warning disable 1591

namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Carbon", "1.0.0.0")]
    public sealed partial class CarbonDeserializer
    {        
        public CarbonModel DeserializeFromXml(System.IO.Stream stream)
        {
            if (stream == null)
            {
                throw new System.ArgumentNullException("stream");
            }
            System.Xml.Linq.XDocument doc = System.Xml.Linq.XDocument.Load(stream);
            System.Collections.Generic.List<System.Action<CarbonModel>> loadActions = new System.Collections.Generic.List<System.Action<CarbonModel>>();
            CarbonModel carbonModel = LoadCarbonModel(doc.Root, loadActions);
            foreach (System.Action<CarbonModel> load in loadActions)
            {
                load(carbonModel);
            }
            return carbonModel;
        }
        
        private CarbonModel LoadCarbonModel(System.Xml.Linq.XElement element, System.Collections.Generic.List<System.Action<CarbonModel>> loadActions)
        {
            CarbonModel carbonModel = new CarbonModel();
            carbonModel.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // Load optional property PackageVersionMajor
            System.Collections.Generic.IEnumerable<int> deserializeCarbonModelCarbonModelHasPackageVersionMajorPackageVersionMajor = element.Attributes().Where(a => a.Name.LocalName == "packageVersionMajor").Select(a => Int32.Parse(a.Value));
            if (deserializeCarbonModelCarbonModelHasPackageVersionMajorPackageVersionMajor.Count() == 0)
            {
                carbonModel.PackageVersionMajor = 0;
            }
            else
            {
                carbonModel.PackageVersionMajor = deserializeCarbonModelCarbonModelHasPackageVersionMajorPackageVersionMajor.Single();
            }
            // Load optional property PackageVersionMinor
            System.Collections.Generic.IEnumerable<int> deserializeCarbonModelCarbonModelHasPackageVersionMinorPackageVersionMinor = element.Attributes().Where(a => a.Name.LocalName == "packageVersionMinor").Select(a => Int32.Parse(a.Value));
            if (deserializeCarbonModelCarbonModelHasPackageVersionMinorPackageVersionMinor.Count() == 0)
            {
                carbonModel.PackageVersionMinor = 1;
            }
            else
            {
                carbonModel.PackageVersionMinor = deserializeCarbonModelCarbonModelHasPackageVersionMinorPackageVersionMinor.Single();
            }
            // Load optional property PackageVersionBuild
            System.Collections.Generic.IEnumerable<int> deserializeCarbonModelCarbonModelHasPackageVersionBuildPackageVersionBuild = element.Attributes().Where(a => a.Name.LocalName == "packageVersionBuild").Select(a => Int32.Parse(a.Value));
            if (deserializeCarbonModelCarbonModelHasPackageVersionBuildPackageVersionBuild.Count() == 0)
            {
                carbonModel.PackageVersionBuild = 0;
            }
            else
            {
                carbonModel.PackageVersionBuild = deserializeCarbonModelCarbonModelHasPackageVersionBuildPackageVersionBuild.Single();
            }
            // Load optional property PackageId
            System.Collections.Generic.IEnumerable<System.Guid> deserializeCarbonModelCarbonModelHasPackageIdPackageId = element.Attributes().Where(a => a.Name.LocalName == "packageId").Select(a => System.Guid.Parse(a.Value));
            if (deserializeCarbonModelCarbonModelHasPackageIdPackageId.Count() == 0)
            {
                carbonModel.PackageId = default(System.Guid);
            }
            else
            {
                carbonModel.PackageId = deserializeCarbonModelCarbonModelHasPackageIdPackageId.Single();
            }
            // Load optional property Name
            System.Collections.Generic.IEnumerable<string> deserializeCarbonModelCarbonModelHasNameName = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (deserializeCarbonModelCarbonModelHasNameName.Count() == 0)
            {
                carbonModel.Name = null;
            }
            else
            {
                carbonModel.Name = deserializeCarbonModelCarbonModelHasNameName.Single();
            }
            // Load required collection DataGroups
            System.Collections.Generic.List<DataGroup> deserializeCarbonModelCarbonModelHasDataGroupsDataGroupsCarbonModelList = new List<DataGroup>();
            foreach (System.Xml.Linq.XElement childElement in element.Elements().Where(e => e.Name.LocalName == "dataGroups").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "carbonModelHasDataGroups").SelectMany(e => e.Elements()))
            {
                DataGroup instance = LoadDataGroup(childElement, loadActions);
                deserializeCarbonModelCarbonModelHasDataGroupsDataGroupsCarbonModelList.Add(instance);
            }
            carbonModel.DataGroups = deserializeCarbonModelCarbonModelHasDataGroupsDataGroupsCarbonModelList;
            // Load optional collection WorkflowLogic
            System.Collections.Generic.List<WorkflowLogic> deserializeCarbonModelCarbonModelHasWorkflowLogicWorkflowLogicCarbonModelList = new List<WorkflowLogic>();
            foreach (System.Xml.Linq.XElement childElement in element.Elements().Where(e => e.Name.LocalName == "workflowLogic").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "carbonModelHasWorkflowLogic").SelectMany(e => e.Elements()))
            {
                WorkflowLogic instance = LoadWorkflowLogic(childElement, loadActions);
                deserializeCarbonModelCarbonModelHasWorkflowLogicWorkflowLogicCarbonModelList.Add(instance);
            }
            carbonModel.WorkflowLogic = deserializeCarbonModelCarbonModelHasWorkflowLogicWorkflowLogicCarbonModelList.SingleOrDefault();
            // Load optional collection GlobalValidationLogic
            System.Collections.Generic.List<GlobalValidationLogic> deserializeCarbonModelCarbonModelHasGlobalValidationLogicGlobalValidationLogicCarbonModelList = new List<GlobalValidationLogic>();
            foreach (System.Xml.Linq.XElement childElement in element.Elements().Where(e => e.Name.LocalName == "globalValidationLogic").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "carbonModelHasGlobalValidationLogic").SelectMany(e => e.Elements()))
            {
                GlobalValidationLogic instance = LoadGlobalValidationLogic(childElement, loadActions);
                deserializeCarbonModelCarbonModelHasGlobalValidationLogicGlobalValidationLogicCarbonModelList.Add(instance);
            }
            carbonModel.GlobalValidationLogic = deserializeCarbonModelCarbonModelHasGlobalValidationLogicGlobalValidationLogicCarbonModelList.SingleOrDefault();
            // Load required collection Presentations
            System.Collections.Generic.List<Presentation> deserializeCarbonModelCarbonModelHasPresentationsPresentationsCarbonModelList = new List<Presentation>();
            foreach (System.Xml.Linq.XElement childElement in element.Elements().Where(e => e.Name.LocalName == "presentations").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "carbonModelHasPresentations").SelectMany(e => e.Elements()))
            {
                Presentation instance = LoadPresentation(childElement, loadActions);
                deserializeCarbonModelCarbonModelHasPresentationsPresentationsCarbonModelList.Add(instance);
            }
            carbonModel.Presentations = deserializeCarbonModelCarbonModelHasPresentationsPresentationsCarbonModelList;
            return carbonModel;
        }
        
        private DataGroup LoadDataGroup(System.Xml.Linq.XElement element, System.Collections.Generic.List<System.Action<CarbonModel>> loadActions)
        {
            DataGroup dataGroup = new DataGroup();
            dataGroup.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // Load optional property Name
            System.Collections.Generic.IEnumerable<string> deserializeDataGroupDataGroupHasNameName = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (deserializeDataGroupDataGroupHasNameName.Count() == 0)
            {
                dataGroup.Name = null;
            }
            else
            {
                dataGroup.Name = deserializeDataGroupDataGroupHasNameName.Single();
            }
            // Load required collection DataItems
            System.Collections.Generic.List<DataItem> deserializeDataGroupDataGroupHasDataItemsDataItemsDataGroupList = new List<DataItem>();
            foreach (System.Xml.Linq.XElement childElement in element.Elements().Where(e => e.Name.LocalName == "dataItems").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "dataGroupHasDataItems").SelectMany(e => e.Elements()))
            {
                DataItem instance = LoadDataItem(childElement, loadActions);
                deserializeDataGroupDataGroupHasDataItemsDataItemsDataGroupList.Add(instance);
            }
            dataGroup.DataItems = deserializeDataGroupDataGroupHasDataItemsDataItemsDataGroupList;
            return dataGroup;
        }
        
        private DataItem LoadDataItem(System.Xml.Linq.XElement element, System.Collections.Generic.List<System.Action<CarbonModel>> loadActions)
        {
            string elementName = element.Name.LocalName;
            DataItem result = null;
            if (elementName == "freeStringDataItem")
            {
                result = LoadFreeStringDataItem(element, loadActions);
            }
            if (elementName == "imageDataItem")
            {
                result = LoadImageDataItem(element, loadActions);
            }
            if (elementName == "booleanDataItem")
            {
                result = LoadBooleanDataItem(element, loadActions);
            }
            if (elementName == "vehicleLicenseDiskDataItem")
            {
                result = LoadVehicleLicenseDiskDataItem(element, loadActions);
            }
            if (elementName == "choiceDataItem")
            {
                result = LoadChoiceDataItem(element, loadActions);
            }
            if (elementName == "stockIdDataItem")
            {
                result = LoadStockIdDataItem(element, loadActions);
            }
            if (elementName == "listDataItem")
            {
                result = LoadListDataItem(element, loadActions);
            }
            if (elementName == "selectionDataItem")
            {
                result = LoadSelectionDataItem(element, loadActions);
            }
            if (elementName == "guidDataItem")
            {
                result = LoadGuidDataItem(element, loadActions);
            }
            if (elementName == "vehicleDamageDataItem")
            {
                result = LoadVehicleDamageDataItem(element, loadActions);
            }
            if (elementName == "ternaryDataItem")
            {
                result = LoadTernaryDataItem(element, loadActions);
            }
            if (elementName == "vehicleIdentificationDataItem")
            {
                result = LoadVehicleIdentificationDataItem(element, loadActions);
            }
            if (elementName == "stockTakeDataItem")
            {
                result = LoadStockTakeDataItem(element, loadActions);
            }
            if (elementName == "dateTimeDataItem")
            {
                result = LoadDateTimeDataItem(element, loadActions);
            }
            // Load required collection GenericValidations
            System.Collections.Generic.List<GenericValidation> deserializeDataItemDataItemHasGenericValidationsGenericValidationsDataItemList = new List<GenericValidation>();
            foreach (System.Xml.Linq.XElement childElement in element.Elements().Where(e => e.Name.LocalName == "genericValidations").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "dataItemHasGenericValidations").SelectMany(e => e.Elements()))
            {
                GenericValidation instance = LoadGenericValidation(childElement, loadActions);
                deserializeDataItemDataItemHasGenericValidationsGenericValidationsDataItemList.Add(instance);
            }
            result.GenericValidations = deserializeDataItemDataItemHasGenericValidationsGenericValidationsDataItemList;
            // Load optional collection CacheInstruction
            System.Collections.Generic.List<CacheInstruction> deserializeDataItemDataItemHasCacheInstructionCacheInstructionDataItemList = new List<CacheInstruction>();
            foreach (System.Xml.Linq.XElement childElement in element.Elements().Where(e => e.Name.LocalName == "cacheInstruction").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "dataItemHasCacheInstruction").SelectMany(e => e.Elements()))
            {
                CacheInstruction instance = LoadCacheInstruction(childElement, loadActions);
                deserializeDataItemDataItemHasCacheInstructionCacheInstructionDataItemList.Add(instance);
            }
            result.CacheInstruction = deserializeDataItemDataItemHasCacheInstructionCacheInstructionDataItemList.SingleOrDefault();
            return result;
        }
        
        private FreeStringDataItem LoadFreeStringDataItem(System.Xml.Linq.XElement element, System.Collections.Generic.List<System.Action<CarbonModel>> loadActions)
        {
            FreeStringDataItem freeStringDataItem = new FreeStringDataItem();
            freeStringDataItem.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // Load optional property ExcludeFromWorkflowData
            System.Collections.Generic.IEnumerable<bool> deserializeFreeStringDataItemFreeStringDataItemHasExcludeFromWorkflowDataExcludeFromWorkflowData = element.Attributes().Where(a => a.Name.LocalName == "excludeFromWorkflowData").Select(a => Boolean.Parse(a.Value));
            if (deserializeFreeStringDataItemFreeStringDataItemHasExcludeFromWorkflowDataExcludeFromWorkflowData.Count() == 0)
            {
                freeStringDataItem.ExcludeFromWorkflowData = false;
            }
            else
            {
                freeStringDataItem.ExcludeFromWorkflowData = deserializeFreeStringDataItemFreeStringDataItemHasExcludeFromWorkflowDataExcludeFromWorkflowData.Single();
            }
            // Load optional property AutoAdvanceWhenSet
            System.Collections.Generic.IEnumerable<bool> deserializeFreeStringDataItemFreeStringDataItemHasAutoAdvanceWhenSetAutoAdvanceWhenSet = element.Attributes().Where(a => a.Name.LocalName == "autoAdvanceWhenSet").Select(a => Boolean.Parse(a.Value));
            if (deserializeFreeStringDataItemFreeStringDataItemHasAutoAdvanceWhenSetAutoAdvanceWhenSet.Count() == 0)
            {
                freeStringDataItem.AutoAdvanceWhenSet = false;
            }
            else
            {
                freeStringDataItem.AutoAdvanceWhenSet = deserializeFreeStringDataItemFreeStringDataItemHasAutoAdvanceWhenSetAutoAdvanceWhenSet.Single();
            }
            // Load optional property Obsolete
            System.Collections.Generic.IEnumerable<string> deserializeFreeStringDataItemFreeStringDataItemHasObsoleteObsolete = element.Attributes().Where(a => a.Name.LocalName == "obsolete").Select(a => a.Value);
            if (deserializeFreeStringDataItemFreeStringDataItemHasObsoleteObsolete.Count() == 0)
            {
                freeStringDataItem.Obsolete = null;
            }
            else
            {
                freeStringDataItem.Obsolete = deserializeFreeStringDataItemFreeStringDataItemHasObsoleteObsolete.Single();
            }
            // Load optional property Name
            System.Collections.Generic.IEnumerable<string> deserializeFreeStringDataItemFreeStringDataItemHasNameName = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (deserializeFreeStringDataItemFreeStringDataItemHasNameName.Count() == 0)
            {
                freeStringDataItem.Name = null;
            }
            else
            {
                freeStringDataItem.Name = deserializeFreeStringDataItemFreeStringDataItemHasNameName.Single();
            }
            // Load required collection FreeStringValidations
            System.Collections.Generic.List<FreeStringValidation> deserializeFreeStringDataItemFreeStringDataItemHasFreeStringValidationsFreeStringValidationsFreeStringDataItemList = new List<FreeStringValidation>();
            foreach (System.Xml.Linq.XElement childElement in element.Elements().Where(e => e.Name.LocalName == "freeStringValidations").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "freeStringDataItemHasFreeStringValidations").SelectMany(e => e.Elements()))
            {
                FreeStringValidation instance = LoadFreeStringValidation(childElement, loadActions);
                deserializeFreeStringDataItemFreeStringDataItemHasFreeStringValidationsFreeStringValidationsFreeStringDataItemList.Add(instance);
            }
            freeStringDataItem.FreeStringValidations = deserializeFreeStringDataItemFreeStringDataItemHasFreeStringValidationsFreeStringValidationsFreeStringDataItemList;
            return freeStringDataItem;
        }
        
        private FreeStringValidation LoadFreeStringValidation(System.Xml.Linq.XElement element, System.Collections.Generic.List<System.Action<CarbonModel>> loadActions)
        {
            string elementName = element.Name.LocalName;
            FreeStringValidation result = null;
            if (elementName == "freeStringDataItemReferenceGlobalStringValidation")
            {
                result = LoadFreeStringDataItemReferenceGlobalStringValidation(element, loadActions);
            }
            return result;
        }
        
        private FreeStringDataItemReferenceGlobalStringValidation LoadFreeStringDataItemReferenceGlobalStringValidation(System.Xml.Linq.XElement element, System.Collections.Generic.List<System.Action<CarbonModel>> loadActions)
        {
            FreeStringDataItemReferenceGlobalStringValidation freeStringDataItemReferenceGlobalStringValidation = new FreeStringDataItemReferenceGlobalStringValidation();
            freeStringDataItemReferenceGlobalStringValidation.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // Collect the ids and names of the referenced GlobalStringValidation, resolved once the whole model is loaded
            System.Collections.Generic.List<System.Guid> deserializeFreeStringDataItemReferenceGlobalStringValidationFreeStringDataItemReferenceGlobalStringValidationHasReferencesGlobalStringValidationGlobalStringValidationIdList = element.Elements().Where(e => e.Name.LocalName == "globalStringValidation").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "freeStringDataItemReferenceGlobalStringValidationReferencesGlobalStringValidation").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => System.Guid.Parse(a.Value)).ToList();
            System.Collections.Generic.List<string> deserializeFreeStringDataItemReferenceGlobalStringValidationFreeStringDataItemReferenceGlobalStringValidationHasReferencesGlobalStringValidationGlobalStringValidationNameList = element.Elements().Where(e => e.Name.LocalName == "globalStringValidation").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "freeStringDataItemReferenceGlobalStringValidationReferencesGlobalStringValidation").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
            loadActions.Add(
                model => 
                {
                    List<GlobalStringValidation> resolvedById = deserializeFreeStringDataItemReferenceGlobalStringValidationFreeStringDataItemReferenceGlobalStringValidationHasReferencesGlobalStringValidationGlobalStringValidationIdList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<GlobalStringValidation>().ToList();
                    List<GlobalStringValidation> resolvedByName = deserializeFreeStringDataItemReferenceGlobalStringValidationFreeStringDataItemReferenceGlobalStringValidationHasReferencesGlobalStringValidationGlobalStringValidationNameList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<GlobalStringValidation>().ToList();
                    List<GlobalStringValidation> deserializeFreeStringDataItemReferenceGlobalStringValidationFreeStringDataItemReferenceGlobalStringValidationHasReferencesGlobalStringValidation = resolvedById.Concat(resolvedByName).ToList();
                    freeStringDataItemReferenceGlobalStringValidation.GlobalStringValidation = deserializeFreeStringDataItemReferenceGlobalStringValidationFreeStringDataItemReferenceGlobalStringValidationHasReferencesGlobalStringValidation.SingleOrDefault();
                }
            );
            return freeStringDataItemReferenceGlobalStringValidation;
        }
    }
}
