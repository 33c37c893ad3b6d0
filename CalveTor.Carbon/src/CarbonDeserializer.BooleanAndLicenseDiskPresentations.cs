/*
 * Builds presentation objects for a boolean data item and a vehicle license disk data item from
 * XML elements. Each loader first fills scalar properties from attributes matched by local name
 * only, so namespace prefixes are ignored, and uses a fixed default when an attribute is absent.
 * The presented data item cannot be resolved while elements are still being read. So each loader
 * collects the referenced Ids and names and appends a delegate to loadActions. Only when that
 * delegate runs against a CarbonModel is the reference property set, so the returned instance
 * lacks it until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using CalveTor.Potassium.Data;

namespace CalveTor.Carbon
{
    public sealed partial class CarbonDeserializer
    {
        /// <summary>
        /// Reads one boolean presentation element and returns its instance; the BooleanDataItem
        /// property is filled later by the delegate this method adds to loadActions.
        /// </summary>
        private BooleanDataItemPresentation LoadBooleanDataItemPresentation(XElement element, System.Collections.Generic.List<System.Action<CarbonModel>> loadActions)
        {

            BooleanDataItemPresentation instance = new BooleanDataItemPresentation();
            // Single throws if the Id attribute is missing or appears twice under any namespaces,
            // and Guid.Parse throws on a malformed value, so a bad Id stops the load here.
            instance.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);


            // The query is lazy, so Enum.Parse runs once during Count and again during Single. It
            // is case-sensitive and throws on an unknown name, but a numeric string such as "1" is
            // accepted even if no member has that value.
            IEnumerable<BooleanPresentationType> presentaiontTypeValueOptions = element.Attributes().Where(a => a.Name.LocalName == "presentationType").Select(a => (BooleanPresentationType)System.Enum.Parse(typeof(BooleanPresentationType), a.Value));
            // An absent presentationType falls back to Checkbox; two attributes with this local
            // name reach Single and throw.
            if (presentaiontTypeValueOptions.Count() == 0)
            {
                instance.PresentationType = BooleanPresentationType.Checkbox;
            }
            else
            {
                instance.PresentationType = presentaiontTypeValueOptions.Single();
            }

            // Button texts default to "Yes" and "No" only when the attribute is missing; an empty
            // attribute value is kept as an empty string.
            IEnumerable<string> trueButtonTextValueOptions = element.Attributes().Where(a => a.Name.LocalName == "trueButtonText").Select(a => a.Value);
            if (trueButtonTextValueOptions.Count() == 0)
            {
                instance.TrueButtonText = "Yes";
            }
            else
            {
                instance.TrueButtonText = trueButtonTextValueOptions.Single();
            }

            IEnumerable<string> falseButtonTextValueOptions = element.Attributes().Where(a => a.Name.LocalName == "falseButtonText").Select(a => a.Value);
            if (falseButtonTextValueOptions.Count() == 0)
            {
                instance.FalseButtonText = "No";
            }
            else
            {
                instance.FalseButtonText = falseButtonTextValueOptions.Single();
            }

            // bool.Parse ignores case and surrounding whitespace, so "True" and " false " work,
            // while "1" or "yes" throw a FormatException.
            IEnumerable<bool> hidePromptsValueOptions = element.Attributes().Where(a => a.Name.LocalName == "hidePrompts").Select(a => bool.Parse(a.Value));
            if (hidePromptsValueOptions.Count() == 0)
            {
                instance.HidePrompts = false;
            }
            else
            {
                instance.HidePrompts = hidePromptsValueOptions.Single();
            }

            // Caption and Description stay null when absent, which differs from an attribute
            // present with an empty value.
            IEnumerable<string> captionValueOptions = element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value);
            if (captionValueOptions.Count() == 0)
            {
                instance.Caption = null;
            }
            else
            {
                instance.Caption = captionValueOptions.Single();
            }

            IEnumerable<string> descriptionValueOptions = element.Attributes().Where(a => a.Name.LocalName == "description").Select(a => a.Value);
            if (descriptionValueOptions.Count() == 0)
            {
                instance.Description = null;
            }
            else
            {
                instance.Description = descriptionValueOptions.Single();
            }

            // Missing displayArea defaults to PageArea.Page; parsing follows the same Enum.Parse
            // rules as presentationType.
            IEnumerable<PageArea> displayAreaValueOptions = element.Attributes().Where(a => a.Name.LocalName == "displayArea").Select(a => (PageArea)System.Enum.Parse(typeof(PageArea), a.Value));
            if (displayAreaValueOptions.Count() == 0)
            {
                instance.DisplayArea = PageArea.Page;
            }
            else
            {
                instance.DisplayArea = displayAreaValueOptions.Single();
            }

            // UseMaterial is off unless the attribute says otherwise.
            IEnumerable<bool> useMaterialValueOptions = element.Attributes().Where(a => a.Name.LocalName == "useMaterial").Select(a => bool.Parse(a.Value));
            if (useMaterialValueOptions.Count() == 0)
            {
                instance.UseMaterial = false;
            }
            else
            {
                instance.UseMaterial = useMaterialValueOptions.Single();
            }



            // Walks booleanDataItem, then its booleanDataItemPresentationReferencesBooleanDataItem
            // child, then every child of that, and takes each Id attribute. Guids are parsed now,
            // so a malformed reference fails during reading rather than inside the deferred
            // delegate.
            List<Guid> booleanDataItemPresentationReferencesBooleanDataItemList = element.Elements().Where(e => e.Name.LocalName == "booleanDataItem")
                .SelectMany(e => e.Elements())
                .Where(e => e.Name.LocalName == "booleanDataItemPresentationReferencesBooleanDataItem")
                .SelectMany(e => e.Elements())
                .SelectMany(e => e.Attributes())
                .Where(a => a.Name.LocalName == "Id")
                .Select(a => Guid.Parse(a.Value)).ToList();
            // Same path as the Id list but collects name attributes, so a reference element
            // carrying both Id and name adds an entry to each list.
            List<string> booleanDataItemPresentationReferencesBooleanDataItemStringList = element.Elements().Where(e => e.Name.LocalName == "booleanDataItem")
                .SelectMany(e => e.Elements())
                .Where(e => e.Name.LocalName == "booleanDataItemPresentationReferencesBooleanDataItem")
                .SelectMany(e => e.Elements())
                .SelectMany(e => e.Attributes())
                .Where(a => a.Name.LocalName == "name")
                .Select(a => a.Value).ToList();
            // The closure captures instance and both lists; nothing is resolved until the delegate
            // is invoked with the model.
            loadActions.Add(delegate (CarbonModel model)
            {

                // Cast throws InvalidCastException if a found object is not a BooleanDataItem.
                List<BooleanDataItem> booleanDataItemByIdList = booleanDataItemPresentationReferencesBooleanDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<BooleanDataItem>().ToList();
                // Only the text after the last '/' is looked up. For example, "Form/Section/Agree"
                // becomes "Agree", and a name without a slash is used whole, so two items sharing
                // a last segment cannot be told apart here.
                List<BooleanDataItem> booleanDataItemByNameList = booleanDataItemPresentationReferencesBooleanDataItemStringList.Select(laterName => laterName.Split(new char[] { '/' }).Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<BooleanDataItem>().ToList();

                // Id matches come first, then name matches.
                List<BooleanDataItem> booleanDataItemList = booleanDataItemByIdList.Concat(booleanDataItemByNameList).ToList();


                // No references leave the property null and one sets it. Two or more entries throw
                // InvalidOperationException, including a single reference element that has both an
                // Id and a name, since it yields one entry in each list.
                instance.BooleanDataItem = booleanDataItemList.SingleOrDefault();

            });

            return instance;
        }


        /// <summary>
        /// Reads one license disk presentation element the same way as the boolean loader. The
        /// VehicleLicenseDiskDataItem property is set only when the added delegate runs.
        /// </summary>
        private VehicleLicenseDiskDataItemPresentation LoadVehicleLicenseDiskDataItemPresentation(XElement element, System.Collections.Generic.List<System.Action<CarbonModel>> loadActions)
        {

            VehicleLicenseDiskDataItemPresentation instance = new VehicleLicenseDiskDataItemPresentation();
            // Missing, duplicated or malformed Id throws here, as in the boolean loader.
            instance.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);


            // Every show flag defaults to true, so an element with no show attributes displays all
            // fields; only an explicit "false" hides one.
            IEnumerable<bool> showLicenseNumberValueOptions = element.Attributes().Where(a => a.Name.LocalName == "showLicenseNumber").Select(a => bool.Parse(a.Value));
            if (showLicenseNumberValueOptions.Count() == 0)
            {
                instance.ShowLicenseNumber = true;
            }
            else
            {
                instance.ShowLicenseNumber = showLicenseNumberValueOptions.Single();
            }

            IEnumerable<bool> showMakeAndModelValueOptions = element.Attributes().Where(a => a.Name.LocalName == "showMakeAndModel").Select(a => bool.Parse(a.Value));
            if (showMakeAndModelValueOptions.Count() == 0)
            {
                instance.ShowMakeAndModel = true;
            }
            else
            {
                instance.ShowMakeAndModel = showMakeAndModelValueOptions.Single();
            }

            IEnumerable<bool> showDescriptionValueOptions = element.Attributes().Where(a => a.Name.LocalName == "showDescription").Select(a => bool.Parse(a.Value));
            if (showDescriptionValueOptions.Count() == 0)
            {
                instance.ShowDescription = true;
            }
            else
            {
                instance.ShowDescription = showDescriptionValueOptions.Single();
            }

            IEnumerable<bool> showColorValueOptions = element.Attributes().Where(a => a.Name.LocalName == "showColor").Select(a => bool.Parse(a.Value));
            if (showColorValueOptions.Count() == 0)
            {
                instance.ShowColor = true;
            }
            else
            {
                instance.ShowColor = showColorValueOptions.Single();
            }

            IEnumerable<bool> showVinValueOptions = element.Attributes().Where(a => a.Name.LocalName == "showVin").Select(a => bool.Parse(a.Value));
            if (showVinValueOptions.Count() == 0)
            {
                instance.ShowVin = true;
            }
            else
            {
                instance.ShowVin = showVinValueOptions.Single();
            }

            IEnumerable<bool> showEngineNumberValueOptions = element.Attributes().Where(a => a.Name.LocalName == "showEngineNumber").Select(a => bool.Parse(a.Value));
            if (showEngineNumberValueOptions.Count() == 0)
            {
                instance.ShowEngineNumber = true;
            }
            else
            {
                instance.ShowEngineNumber = showEngineNumberValueOptions.Single();
            }

            IEnumerable<bool> showExpiryDateValueOptions = element.Attributes().Where(a => a.Name.LocalName == "showExpiryDate").Select(a => bool.Parse(a.Value));
            if (showExpiryDateValueOptions.Count() == 0)
            {
                instance.ShowExpiryDate = true;
            }
            else
            {
                instance.ShowExpiryDate = showExpiryDateValueOptions.Single();
            }

            // Caption and Description are null when absent, matching the boolean loader.
            IEnumerable<string> captionValueOptions = element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value);
            if (captionValueOptions.Count() == 0)
            {
                instance.Caption = null;
            }
            else
            {
                instance.Caption = captionValueOptions.Single();
            }

            IEnumerable<string> descriptionValueOptions = element.Attributes().Where(a => a.Name.LocalName == "description").Select(a => a.Value);
            if (descriptionValueOptions.Count() == 0)
            {
                instance.Description = null;
            }
            else
            {
                instance.Description = descriptionValueOptions.Single();
            }

            // Display area and material flag use the same defaults as the boolean loader: Page and
            // false.
            IEnumerable<PageArea> displayAreaValueOptions = element.Attributes().Where(a => a.Name.LocalName == "displayArea").Select(a => (PageArea)System.Enum.Parse(typeof(PageArea), a.Value));
            if (displayAreaValueOptions.Count() == 0)
            {
                instance.DisplayArea = PageArea.Page;
            }
            else
            {
                instance.DisplayArea = displayAreaValueOptions.Single();
            }

            IEnumerable<bool> useMaterialValueOptions = element.Attributes().Where(a => a.Name.LocalName == "useMaterial").Select(a => bool.Parse(a.Value));
            if (useMaterialValueOptions.Count() == 0)
            {
                instance.UseMaterial = false;
            }
            else
            {
                instance.UseMaterial = useMaterialValueOptions.Single();
            }



            // Reference Ids come from every child of the
            // vehicleLicenseDiskDataItemPresentationReferencesVehicleLicenseDiskDataItem element
            // under vehicleLicenseDiskDataItem, parsed eagerly.
            List<Guid> vehicleLicenseDiskDataItemPresentationReferencesVehicleLicenseDiskDataItemList = element.Elements().Where(e => e.Name.LocalName == "vehicleLicenseDiskDataItem")
                .SelectMany(e => e.Elements())
                .Where(e => e.Name.LocalName == "vehicleLicenseDiskDataItemPresentationReferencesVehicleLicenseDiskDataItem")
                .SelectMany(e => e.Elements())
                .SelectMany(e => e.Attributes())
                .Where(a => a.Name.LocalName == "Id")
                .Select(a => Guid.Parse(a.Value)).ToList();
            // Name references from the same path; an element with both attributes is counted in
            // both lists.
            List<string> vehicleLicenseDiskDataItemPresentationReferencesVehicleLicenseDiskDataItemStringList = element.Elements().Where(e => e.Name.LocalName == "vehicleLicenseDiskDataItem")
                .SelectMany(e => e.Elements())
                .Where(e => e.Name.LocalName == "vehicleLicenseDiskDataItemPresentationReferencesVehicleLicenseDiskDataItem")
                .SelectMany(e => e.Elements())
                .SelectMany(e => e.Attributes())
                .Where(a => a.Name.LocalName == "name")
                .Select(a => a.Value).ToList();
            // Deferred like the boolean loader's delegate, so the model must contain the
            // referenced item by the time it runs.
            loadActions.Add(delegate (CarbonModel model)
            {

                // A found object of another type makes Cast throw InvalidCastException.
                List<VehicleLicenseDiskDataItem> vehicleLicenseDiskDataItemByIdList = vehicleLicenseDiskDataItemPresentationReferencesVehicleLicenseDiskDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<VehicleLicenseDiskDataItem>().ToList();
                // Names resolve by their last '/' segment only.
                List<VehicleLicenseDiskDataItem> vehicleLicenseDiskDataItemByNameList = vehicleLicenseDiskDataItemPresentationReferencesVehicleLicenseDiskDataItemStringList.Select(laterName => laterName.Split(new char[] { '/' }).Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<VehicleLicenseDiskDataItem>().ToList();

                List<VehicleLicenseDiskDataItem> vehicleLicenseDiskDataItemList = vehicleLicenseDiskDataItemByIdList.Concat(vehicleLicenseDiskDataItemByNameList).ToList();


                // Zero matches give null, one sets the item, and more than one throws
                // InvalidOperationException.
                instance.VehicleLicenseDiskDataItem = vehicleLicenseDiskDataItemList.SingleOrDefault();

            });

            return instance;
        }
    }
}
