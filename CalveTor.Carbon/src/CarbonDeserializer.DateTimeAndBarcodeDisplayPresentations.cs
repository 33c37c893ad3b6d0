/*
 * Builds two kinds of presentation objects from Carbon XML elements by reading attributes by local
 * name, ignoring namespace, and filling in fixed defaults when an attribute is absent. The
 * date-time loader links to its data item only later: it collects the item's Ids and names now and
 * adds a callback to loadActions that resolves them against the finished CarbonModel. The barcode
 * loader instead builds its nested value provider at once through LoadValueProvider, handing on
 * the same loadActions list so that nested references can also be deferred. The callers must run
 * the gathered actions only after the whole model exists.
 */
#pragma warning disable 1591

using System.Linq;

namespace CalveTor.Carbon {
    
    
    /// <summary>
    ///Represents an object graph deserializer for Carbon
    ///</summary>
    public sealed partial class CarbonDeserializer {
        
        /// <summary>
        /// Returns the instance before its DateTimeDataItem is set; that property stays unset until
        /// the caller runs the action added to loadActions.
        /// </summary>
        private DateTimeDataItemPresentation LoadDateTimeDataItemPresentation(System.Xml.Linq.XElement element, System.Collections.Generic.List<System.Action<CarbonModel>> loadActions) {
            DateTimeDataItemPresentation newInstance = new DateTimeDataItemPresentation();
            // Exactly one Id attribute is required: Single throws if it is missing or if two
            // attributes share that local name in different namespaces, and Guid.Parse throws on a
            // malformed value.
            newInstance.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            var dateFormat_values = (from a in element.Attributes() where a.Name.LocalName == "dateFormat" select a.Value);
            // The query is deferred, so Count and Single each enumerate the attributes; zero
            // matches takes the default, and two matches makes Single throw.
            if (dateFormat_values.Count() == 0) {
                newInstance.DateFormat = "yyyy-MM-dd";
            } else {
                newInstance.DateFormat = dateFormat_values.Single();
            }
            // bool.Parse accepts only true or false in any letter case, so a value such as "1" or
            // "yes" throws a FormatException rather than falling back to the default.
            var allowManualEdit_values = (from a in element.Attributes() where a.Name.LocalName == "allowManualEdit" select bool.Parse(a.Value));
            if (allowManualEdit_values.Count() == 0) {
                newInstance.AllowManualEdit = false;
            } else {
                newInstance.AllowManualEdit = allowManualEdit_values.Single();
            }
            var captureDate_values = (from a in element.Attributes() where a.Name.LocalName == "captureDate" select bool.Parse(a.Value));
            if (captureDate_values.Count() == 0) {
                newInstance.CaptureDate = false;
            } else {
                newInstance.CaptureDate = captureDate_values.Single();
            }
            var captureTime_values = (from a in element.Attributes() where a.Name.LocalName == "captureTime" select bool.Parse(a.Value));
            if (captureTime_values.Count() == 0) {
                newInstance.CaptureTime = false;
            } else {
                newInstance.CaptureTime = captureTime_values.Single();
            }
            var useNowAsDefault_values = (from a in element.Attributes() where a.Name.LocalName == "useNowAsDefault" select bool.Parse(a.Value));
            if (useNowAsDefault_values.Count() == 0) {
                newInstance.UseNowAsDefault = false;
            } else {
                newInstance.UseNowAsDefault = useNowAsDefault_values.Single();
            }
            var timeFormat_values = (from a in element.Attributes() where a.Name.LocalName == "timeFormat" select a.Value);
            if (timeFormat_values.Count() == 0) {
                newInstance.TimeFormat = "HH:mm:ss";
            } else {
                newInstance.TimeFormat = timeFormat_values.Single();
            }
            // Prompt, caption and description are left null when absent, not empty, so consumers
            // must handle null.
            var datePrompt_values = (from a in element.Attributes() where a.Name.LocalName == "datePrompt" select a.Value);
            if (datePrompt_values.Count() == 0) {
                newInstance.DatePrompt = null;
            } else {
                newInstance.DatePrompt = datePrompt_values.Single();
            }
            var timePrompt_values = (from a in element.Attributes() where a.Name.LocalName == "timePrompt" select a.Value);
            if (timePrompt_values.Count() == 0) {
                newInstance.TimePrompt = null;
            } else {
                newInstance.TimePrompt = timePrompt_values.Single();
            }
            var caption_values = (from a in element.Attributes() where a.Name.LocalName == "caption" select a.Value);
            if (caption_values.Count() == 0) {
                newInstance.Caption = null;
            } else {
                newInstance.Caption = caption_values.Single();
            }
            var description_values = (from a in element.Attributes() where a.Name.LocalName == "description" select a.Value);
            if (description_values.Count() == 0) {
                newInstance.Description = null;
            } else {
                newInstance.Description = description_values.Single();
            }
            // Enum.Parse here is case-sensitive and also accepts numeric strings, so "page" throws
            // but a digit string yields whatever PageArea value has that number, even an undefined
            // one.
            var displayArea_values = (from a in element.Attributes() where a.Name.LocalName == "displayArea" select (PageArea)System.Enum.Parse(typeof(PageArea), a.Value));
            if (displayArea_values.Count() == 0) {
                newInstance.DisplayArea = PageArea.Page;
            } else {
                newInstance.DisplayArea = displayArea_values.Single();
            }
            var useMaterial_values = (from a in element.Attributes() where a.Name.LocalName == "useMaterial" select bool.Parse(a.Value));
            if (useMaterial_values.Count() == 0) {
                newInstance.UseMaterial = false;
            } else {
                newInstance.UseMaterial = useMaterial_values.Single();
            }
            // ToList runs the query now, so the callback keeps only the Guids and not the
            // XElement; every Id attribute on any matching grandchild is collected.
            var dateTimeDataItemPresentationReferencesDateTimeDataItemList = (from x in element.Elements() where x.Name.LocalName == "dateTimeDataItem" from y in x.Elements() where y.Name.LocalName == "dateTimeDataItemPresentationReferencesDateTimeDataItem" from z in y.Attributes() where z.Name.LocalName == "Id" select System.Guid.Parse(z.Value)).ToList();
            // Name references are collected separately; one item may be referenced by Id, by name,
            // or both.
            var dateTimeDataItemPresentationReferencesDateTimeDataItemStringList = (from x in element.Elements() where x.Name.LocalName == "dateTimeDataItem" from y in x.Elements() where y.Name.LocalName == "dateTimeDataItemPresentationReferencesDateTimeDataItem" from z in y.Attributes() where z.Name.LocalName == "name" select z.Value).ToList();
            loadActions.Add(delegate (CarbonModel model) {
                // A found object that is not a DateTimeDataItem makes the cast throw; a null
                // lookup result passes the cast and stays in the list as null.
                var dateTimeDataItem_items_from_id = (from id in dateTimeDataItemPresentationReferencesDateTimeDataItemList select (DateTimeDataItem)model.FindSelfOrChildByDomainInstanceId(id)).ToList();
                // Only the text after the last slash is looked up, so "forms/page1/dob" resolves
                // the name "dob"; a name without a slash is used whole.
                var dateTimeDataItem_items_from_string = (from laterName in (from laterName in dateTimeDataItemPresentationReferencesDateTimeDataItemStringList select laterName.Split(new[] {'/'}).Last()) select (DateTimeDataItem)model.FindSelfOrChildByName(laterName)).ToList();
                var dateTimeDataItem_items = dateTimeDataItem_items_from_id.Concat(dateTimeDataItem_items_from_string).ToList();
                // SingleOrDefault leaves null when no reference was given, but throws if two
                // entries result, for instance when one item is listed by both Id and name.
                newInstance.DateTimeDataItem = dateTimeDataItem_items.SingleOrDefault();
            });
            return newInstance;
        }
        
        /// <summary>
        /// Unlike the date-time loader, this one adds no action of its own; its data value provider
        /// is built inline as an owned child.
        /// </summary>
        private BarcodeDisplayPresentation LoadBarcodeDisplayPresentation(System.Xml.Linq.XElement element, System.Collections.Generic.List<System.Action<CarbonModel>> loadActions) {
            BarcodeDisplayPresentation newInstance = new BarcodeDisplayPresentation();
            newInstance.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // With no format attribute the barcode is a QR code, and error correction falls back
            // to L below.
            var format_values = (from a in element.Attributes() where a.Name.LocalName == "format" select (BarcodeFormat)System.Enum.Parse(typeof(BarcodeFormat), a.Value));
            if (format_values.Count() == 0) {
                newInstance.Format = BarcodeFormat.QrCode;
            } else {
                newInstance.Format = format_values.Single();
            }
            var qrErrorCorrection_values = (from a in element.Attributes() where a.Name.LocalName == "qrErrorCorrection" select (QrCodeErrorCorrection)System.Enum.Parse(typeof(QrCodeErrorCorrection), a.Value));
            if (qrErrorCorrection_values.Count() == 0) {
                newInstance.QrErrorCorrection = QrCodeErrorCorrection.L;
            } else {
                newInstance.QrErrorCorrection = qrErrorCorrection_values.Single();
            }
            // int.Parse uses the current culture and throws on empty or overflowing text; absent
            // margin, height and width all default to 0.
            var margin_values = (from a in element.Attributes() where a.Name.LocalName == "margin" select int.Parse(a.Value));
            if (margin_values.Count() == 0) {
                newInstance.Margin = 0;
            } else {
                newInstance.Margin = margin_values.Single();
            }
            var height_values = (from a in element.Attributes() where a.Name.LocalName == "height" select int.Parse(a.Value));
            if (height_values.Count() == 0) {
                newInstance.Height = 0;
            } else {
                newInstance.Height = height_values.Single();
            }
            var width_values = (from a in element.Attributes() where a.Name.LocalName == "width" select int.Parse(a.Value));
            if (width_values.Count() == 0) {
                newInstance.Width = 0;
            } else {
                newInstance.Width = width_values.Single();
            }
            var showText_values = (from a in element.Attributes() where a.Name.LocalName == "showText" select bool.Parse(a.Value));
            if (showText_values.Count() == 0) {
                newInstance.ShowText = false;
            } else {
                newInstance.ShowText = showText_values.Single();
            }
            var caption_values = (from a in element.Attributes() where a.Name.LocalName == "caption" select a.Value);
            if (caption_values.Count() == 0) {
                newInstance.Caption = null;
            } else {
                newInstance.Caption = caption_values.Single();
            }
            var description_values = (from a in element.Attributes() where a.Name.LocalName == "description" select a.Value);
            if (description_values.Count() == 0) {
                newInstance.Description = null;
            } else {
                newInstance.Description = description_values.Single();
            }
            var displayArea_values = (from a in element.Attributes() where a.Name.LocalName == "displayArea" select (PageArea)System.Enum.Parse(typeof(PageArea), a.Value));
            if (displayArea_values.Count() == 0) {
                newInstance.DisplayArea = PageArea.Page;
            } else {
                newInstance.DisplayArea = displayArea_values.Single();
            }
            var useMaterial_values = (from a in element.Attributes() where a.Name.LocalName == "useMaterial" select bool.Parse(a.Value));
            if (useMaterial_values.Count() == 0) {
                newInstance.UseMaterial = false;
            } else {
                newInstance.UseMaterial = useMaterial_values.Single();
            }
            // Each element found under the wrapper elements is passed to LoadValueProvider, which
            // chooses how to build it; loadActions is passed on so that provider can defer its own
            // references.
            var dataValueProvider_items = new System.Collections.Generic.List<ValueProvider>();
            // Any element under barcodeDisplayPresentationHasDataValueProvider is taken as a
            // provider, whatever its name, and nothing checks the count before loading.
            foreach (var item in (from x in element.Elements() where x.Name.LocalName == "dataValueProvider" from y in x.Elements() where y.Name.LocalName == "barcodeDisplayPresentationHasDataValueProvider" from child in y.Elements() select child)) {
                ValueProvider childValue = this.LoadValueProvider(item, loadActions);
                dataValueProvider_items.Add(childValue);
            }
            // Zero providers leave DataValueProvider null; more than one makes SingleOrDefault
            // throw, after all of them have been loaded.
            newInstance.DataValueProvider = dataValueProvider_items.SingleOrDefault();
            return newInstance;
        }
    }
}
