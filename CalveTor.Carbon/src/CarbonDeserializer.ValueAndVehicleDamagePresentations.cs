/*
 * Two loaders turn XML elements into presentation objects. Each reads attributes by local name, so
 * namespace prefixes are ignored, and falls back to a fixed default when an optional attribute is
 * absent. The link to the referenced item cannot be set yet, so each loader queues a closure in
 * loadActions that fills it in from a CarbonModel. Callers must run those queued actions after the
 * whole model is built; until then the reference property keeps its initial value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
namespace CalveTor.Carbon {
    public sealed partial class CarbonDeserializer {
        private DataItemValuePresentation LoadDataItemValuePresentation(XElement element, List<Action<CarbonModel>> loadActions) {
            var result = new DataItemValuePresentation();
            // Id is mandatory: Single throws when no attribute, or more than one attribute, has
            // the local name Id, and Guid.Parse throws on malformed text.
            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // bool.Parse accepts "true" or "false" in any letter case and throws on anything else,
            // such as "1" or "yes". Count() runs the parse too, so a bad value fails here.
            var selectVisibleIfNotSet = element.Attributes().Where(a => a.Name.LocalName == "visibleIfNotSet").Select(a => bool.Parse(a.Value));
            // An absent attribute means visible by default. If two attributes from different
            // namespaces share this local name, Single throws instead of choosing one.
            if (selectVisibleIfNotSet.Count() == 0) {
                result.VisibleIfNotSet = true;
            } else {
                result.VisibleIfNotSet = selectVisibleIfNotSet.Single();
            }
            // Enum.Parse is case-sensitive and throws on an unknown member name, so the XML text
            // must match an OrientationType member exactly.
            var selectOrientation = element.Attributes().Where(a => a.Name.LocalName == "orientation").Select(a => (OrientationType) Enum.Parse(typeof(OrientationType), a.Value));
            if (selectOrientation.Count() == 0) {
                result.Orientation = OrientationType.Horizontal;
            } else {
                result.Orientation = selectOrientation.Single();
            }
            var selectCaption = element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value);
            if (selectCaption.Count() == 0) {
                // A missing caption stays null rather than an empty string, so null and "" can be
                // told apart later.
                result.Caption = null;
            } else {
                result.Caption = selectCaption.Single();
            }
            var selectDescription = element.Attributes().Where(a => a.Name.LocalName == "description").Select(a => a.Value);
            if (selectDescription.Count() == 0) {
                result.Description = null;
            } else {
                result.Description = selectDescription.Single();
            }
            // A missing displayArea falls back to PageArea.Page.
            var selectDisplayArea = element.Attributes().Where(a => a.Name.LocalName == "displayArea").Select(a => (PageArea) Enum.Parse(typeof(PageArea), a.Value));
            if (selectDisplayArea.Count() == 0) {
                result.DisplayArea = PageArea.Page;
            } else {
                result.DisplayArea = selectDisplayArea.Single();
            }
            var selectUseMaterial = element.Attributes().Where(a => a.Name.LocalName == "useMaterial").Select(a => bool.Parse(a.Value));
            if (selectUseMaterial.Count() == 0) {
                result.UseMaterial = false;
            } else {
                result.UseMaterial = selectUseMaterial.Single();
            }
            // Walks dataItem, then dataItemValuePresentationReferencesDataItem, then any child
            // element, and collects Id attributes as Guids. ToList runs the query now, so a bad
            // Guid fails during loading and the closure captures plain values, not the XML tree.
            var dataItemValuePresentationReferencesDataItemList = element.Elements().Where(e => e.Name.LocalName == "dataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "dataItemValuePresentationReferencesDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => Guid.Parse(a.Value)).ToList();
            // Same path as above, but collects name attributes as raw strings. A child carrying
            // both Id and name appears in both lists.
            var dataItemValuePresentationReferencesDataItemStringList = element.Elements().Where(e => e.Name.LocalName == "dataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "dataItemValuePresentationReferencesDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
            loadActions.Add(delegate(CarbonModel model) {
                // Cast throws InvalidCastException if an id resolves to something that is not a
                // DataItem.
                var resolvedDomainInstanceDataItemList = dataItemValuePresentationReferencesDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<DataItem>().ToList();
                // Only the last path segment is used for lookup. For example, "Page1/Group/Speed"
                // splits into three parts and resolves by "Speed", so equal leaf names in
                // different branches cannot be told apart.
                var resolvedLaterNameDataItemList = dataItemValuePresentationReferencesDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<DataItem>().ToList();
                var allResolvedFindersList = resolvedDomainInstanceDataItemList.Concat(resolvedLaterNameDataItemList).ToList();
                // No references leave DataItem null. Two or more, for example one child with both
                // Id and name, make SingleOrDefault throw when the queued action runs, not while
                // parsing.
                result.DataItem = allResolvedFindersList.SingleOrDefault();
            });
            return result;
        }
        /// <summary>
        /// Mirrors LoadDataItemValuePresentation with four extra capture flags and a reference to a
        /// VehicleDamageDataItem instead of a DataItem.
        /// </summary>
        private VehicleDamageDataItemPresentation LoadVehicleDamageDataItemPresentation(XElement element, List<Action<CarbonModel>> loadActions) {
            var result = new VehicleDamageDataItemPresentation();
            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // Each capture flag defaults to false when absent, so an element with no flags
            // captures none of the optional details.
            var selectCaptureDetails = element.Attributes().Where(a => a.Name.LocalName == "captureDetails").Select(a => bool.Parse(a.Value));
            if (selectCaptureDetails.Count() == 0) {
                result.CaptureDetails = false;
            } else {
                result.CaptureDetails = selectCaptureDetails.Single();
            }
            var selectCaptureDamageType = element.Attributes().Where(a => a.Name.LocalName == "captureDamageType").Select(a => bool.Parse(a.Value));
            if (selectCaptureDamageType.Count() == 0) {
                result.CaptureDamageType = false;
            } else {
                result.CaptureDamageType = selectCaptureDamageType.Single();
            }
            var selectCaptureNotes = element.Attributes().Where(a => a.Name.LocalName == "captureNotes").Select(a => bool.Parse(a.Value));
            if (selectCaptureNotes.Count() == 0) {
                result.CaptureNotes = false;
            } else {
                result.CaptureNotes = selectCaptureNotes.Single();
            }
            var selectCaptureImage = element.Attributes().Where(a => a.Name.LocalName == "captureImage").Select(a => bool.Parse(a.Value));
            if (selectCaptureImage.Count() == 0) {
                result.CaptureImage = false;
            } else {
                result.CaptureImage = selectCaptureImage.Single();
            }
            var selectCaption = element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value);
            if (selectCaption.Count() == 0) {
                result.Caption = null;
            } else {
                result.Caption = selectCaption.Single();
            }
            var selectDescription = element.Attributes().Where(a => a.Name.LocalName == "description").Select(a => a.Value);
            if (selectDescription.Count() == 0) {
                result.Description = null;
            } else {
                result.Description = selectDescription.Single();
            }
            // Uses the same defaults as the value presentation: PageArea.Page for displayArea and
            // false for useMaterial.
            var selectDisplayArea = element.Attributes().Where(a => a.Name.LocalName == "displayArea").Select(a => (PageArea) Enum.Parse(typeof(PageArea), a.Value));
            if (selectDisplayArea.Count() == 0) {
                result.DisplayArea = PageArea.Page;
            } else {
                result.DisplayArea = selectDisplayArea.Single();
            }
            var selectUseMaterial = element.Attributes().Where(a => a.Name.LocalName == "useMaterial").Select(a => bool.Parse(a.Value));
            if (selectUseMaterial.Count() == 0) {
                result.UseMaterial = false;
            } else {
                result.UseMaterial = selectUseMaterial.Single();
            }
            // Collects Guid ids from vehicleDamageDataItem, then
            // vehicleDamageDataItemPresentationReferencesVehicleDamageDataItem, then any child.
            // The next line gathers name attributes from the same children.
            var vehicleDamageDataItemPresentationReferencesVehicleDamageDataItemList = element.Elements().Where(e => e.Name.LocalName == "vehicleDamageDataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "vehicleDamageDataItemPresentationReferencesVehicleDamageDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => Guid.Parse(a.Value)).ToList();
            var vehicleDamageDataItemPresentationReferencesVehicleDamageDataItemStringList = element.Elements().Where(e => e.Name.LocalName == "vehicleDamageDataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "vehicleDamageDataItemPresentationReferencesVehicleDamageDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
            loadActions.Add(delegate(CarbonModel model) {
                // A resolved object of another type throws InvalidCastException here, so ids must
                // point at VehicleDamageDataItem instances.
                var resolvedDomainInstanceVehicleDamageDataItemList = vehicleDamageDataItemPresentationReferencesVehicleDamageDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<VehicleDamageDataItem>().ToList();
                var resolvedLaterNameVehicleDamageDataItemList = vehicleDamageDataItemPresentationReferencesVehicleDamageDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<VehicleDamageDataItem>().ToList();
                var allResolvedFindersList = resolvedDomainInstanceVehicleDamageDataItemList.Concat(resolvedLaterNameVehicleDamageDataItemList).ToList();
                // Zero matches leave VehicleDamageDataItem null. More than one match throws when
                // the queued action runs.
                result.VehicleDamageDataItem = allResolvedFindersList.SingleOrDefault();
            });
            return result;
        }
    }
}
