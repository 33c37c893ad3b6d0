/*
 * Builds free-string and image presentation objects from XML elements in two phases. Each loader
 * first fills an instance from the element's attributes, using fixed defaults where an attribute
 * is absent. It then reads the ids and names of the referenced data item from nested child
 * elements. Finally it appends a closure to the caller's shared loadActions list, and that closure
 * resolves the references against a CarbonModel later. The caller must run that list only after
 * every element has been loaded, so that the referenced items can be found in the model.
 */
namespace CalveTor.Carbon
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Dynamic;
    using System.Linq;
    using System.Xml.Linq;
    using Newtonsoft.Json;
    using CalveTor.Aluminum.Messaging.Messages;
    using CalveTor.Beryllium.ArgumentValidation;
    using CalveTor.Beryllium.Text;
    using CalveTor.Potassium.Data;
    public sealed partial class CarbonDeserializer
    {
        /// <summary>
        /// Matches attributes and child elements by local name only, so XML namespaces are ignored.
        /// The returned instance has no FreeStringDataItem until the action added to loadActions
        /// has run.
        /// </summary>
        private FreeStringDataItemPresentation LoadFreeStringDataItemPresentation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            FreeStringDataItemPresentation instance = new FreeStringDataItemPresentation();
            // The Id attribute is required. Single throws if none, or more than one, has this
            // local name, and Guid.Parse throws on text that is not a GUID.
            instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
            {
                // The query is deferred, so Count and Single each enumerate it and parse the value
                // again. Enum.Parse here is case-sensitive and throws on an unknown member name.
                var values = element.Attributes().Where(a => a.Name.LocalName == "expectedInputType")
                    .Select(a => (InputType)Enum.Parse(typeof(InputType), a.Value));
                // Each block below follows the same rule: with no attribute the default is used,
                // with one it is parsed, and with several of the same local name Single throws.
                if (values.Count() == 0)
                {
                    instance.ExpectedInputType = InputType.Default;
                }
                else
                {
                    instance.ExpectedInputType = values.Single();
                }
            }
            {
                // Boolean.Parse accepts "true" or "false" in any letter case, with surrounding
                // whitespace. Values such as "1" or "yes" throw FormatException.
                var values = element.Attributes().Where(a => a.Name.LocalName == "multiline")
                    .Select(a => Boolean.Parse(a.Value));
                if (values.Count() == 0)
                {
                    instance.Multiline = false;
                }
                else
                {
                    instance.Multiline = values.Single();
                }
            }
            {
                var values = element.Attributes().Where(a => a.Name.LocalName == "allowScan")
                    .Select(a => Boolean.Parse(a.Value));
                if (values.Count() == 0)
                {
                    instance.AllowScan = false;
                }
                else
                {
                    instance.AllowScan = values.Single();
                }
            }
            {
                var values = element.Attributes().Where(a => a.Name.LocalName == "automaticCapitalisation")
                    .Select(a => (FreeStringCapitalizationType)Enum.Parse(typeof(FreeStringCapitalizationType), a.Value));
                if (values.Count() == 0)
                {
                    instance.AutomaticCapitalisation = FreeStringCapitalizationType.None;
                }
                else
                {
                    instance.AutomaticCapitalisation = values.Single();
                }
            }
            {
                // Unlike the other flags, allowManualEntry and the following showValue default to
                // true when the attribute is missing.
                var values = element.Attributes().Where(a => a.Name.LocalName == "allowManualEntry")
                    .Select(a => Boolean.Parse(a.Value));
                if (values.Count() == 0)
                {
                    instance.AllowManualEntry = true;
                }
                else
                {
                    instance.AllowManualEntry = values.Single();
                }
            }
            {
                var values = element.Attributes().Where(a => a.Name.LocalName == "showValue")
                    .Select(a => Boolean.Parse(a.Value));
                if (values.Count() == 0)
                {
                    instance.ShowValue = true;
                }
                else
                {
                    instance.ShowValue = values.Single();
                }
            }
            {
                // Caption and description are stored as raw text. When absent they become null,
                // not an empty string.
                var values = element.Attributes().Where(a => a.Name.LocalName == "caption")
                    .Select(a => a.Value);
                if (values.Count() == 0)
                {
                    instance.Caption = null;
                }
                else
                {
                    instance.Caption = values.Single();
                }
            }
            {
                var values = element.Attributes().Where(a => a.Name.LocalName == "description")
                    .Select(a => a.Value);
                if (values.Count() == 0)
                {
                    instance.Description = null;
                }
                else
                {
                    instance.Description = values.Single();
                }
            }
            {
                // A missing displayArea means PageArea.Page.
                var values = element.Attributes().Where(a => a.Name.LocalName == "displayArea")
                    .Select(a => (PageArea)Enum.Parse(typeof(PageArea), a.Value));
                if (values.Count() == 0)
                {
                    instance.DisplayArea = PageArea.Page;
                }
                else
                {
                    instance.DisplayArea = values.Single();
                }
            }
            {
                var values = element.Attributes().Where(a => a.Name.LocalName == "useMaterial")
                    .Select(a => Boolean.Parse(a.Value));
                if (values.Count() == 0)
                {
                    instance.UseMaterial = false;
                }
                else
                {
                    instance.UseMaterial = values.Single();
                }
            }
            // The path is element, then its freeStringDataItem children, then their
            // freeStringDataItemPresentationReferencesFreeStringDataItem children, then every
            // child of those, and finally each child's Id attribute. The list is built now, so the
            // closure holds parsed Guids rather than a lazy query over the XML.
            var freeStringDataItemPresentationReferencesFreeStringDataItemList = new List<Guid>(element.Elements().Where(e => e.Name.LocalName == "freeStringDataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "freeStringDataItemPresentationReferencesFreeStringDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => System.Guid.Parse(a.Value)));
            // Walks the same path but collects name attributes. One reference child that carries
            // both Id and name therefore adds an entry to both lists.
            var freeStringDataItemPresentationReferencesFreeStringDataItemStringList = new List<string>(element.Elements().Where(e => e.Name.LocalName == "freeStringDataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "freeStringDataItemPresentationReferencesFreeStringDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value));
            // Resolution is deferred because the referenced data item may appear anywhere in the
            // document, including after this element.
            loadActions.Add((model) =>
            {
                // Ids are resolved first and names second. Each name is cut to its text after the
                // last '/', so "Forms/Page1/Serial" is looked up as "Serial". Cast throws
                // InvalidCastException if a found object is not a FreeStringDataItem.
                var freeStringDataItemPresentationReferencesFreeStringDataItem = new List<FreeStringDataItem>(freeStringDataItemPresentationReferencesFreeStringDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<FreeStringDataItem>().Concat(freeStringDataItemPresentationReferencesFreeStringDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<FreeStringDataItem>()));
                // With no references the property gets its default. With two or more entries, for
                // example one child carrying both Id and name, SingleOrDefault throws
                // InvalidOperationException.
                instance.FreeStringDataItem = freeStringDataItemPresentationReferencesFreeStringDataItem.SingleOrDefault();
            });

            // The reference property is still unset at this point and is filled only when the
            // caller runs loadActions.
            return instance;
        }

        /// <summary>
        /// Uses the same two-phase scheme as the free-string loader: attributes are read now, and
        /// the ImageDataItem reference is resolved later through a closure in loadActions.
        /// </summary>
        private ImageDataItemPresentation LoadImageDataItemPresentation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            ImageDataItemPresentation instance = new ImageDataItemPresentation();
            // The required Id behaves as above: a missing or duplicated local name, or a malformed
            // GUID, throws.
            instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
            {
                // A missing orientation means OrientationType.Vertical. An unknown or wrongly
                // cased name throws from Enum.Parse.
                var values = element.Attributes().Where(a => a.Name.LocalName == "orientation")
                    .Select(a => (OrientationType)Enum.Parse(typeof(OrientationType), a.Value));
                if (values.Count() == 0)
                {
                    instance.Orientation = OrientationType.Vertical;
                }
                else
                {
                    instance.Orientation = values.Single();
                }
            }
            {
                // iconButton defaults to false and takes the same Boolean.Parse text rules as the
                // other flags.
                var values = element.Attributes().Where(a => a.Name.LocalName == "iconButton")
                    .Select(a => Boolean.Parse(a.Value));
                if (values.Count() == 0)
                {
                    instance.IconButton = false;
                }
                else
                {
                    instance.IconButton = values.Single();
                }
            }
            {
                // Absent caption and description stay null.
                var values = element.Attributes().Where(a => a.Name.LocalName == "caption")
                    .Select(a => a.Value);
                if (values.Count() == 0)
                {
                    instance.Caption = null;
                }
                else
                {
                    instance.Caption = values.Single();
                }
            }
            {
                var values = element.Attributes().Where(a => a.Name.LocalName == "description")
                    .Select(a => a.Value);
                if (values.Count() == 0)
                {
                    instance.Description = null;
                }
                else
                {
                    instance.Description = values.Single();
                }
            }
            {
                // displayArea falls back to PageArea.Page, the same as for free-string
                // presentations.
                var values = element.Attributes().Where(a => a.Name.LocalName == "displayArea")
                    .Select(a => (PageArea)Enum.Parse(typeof(PageArea), a.Value));
                if (values.Count() == 0)
                {
                    instance.DisplayArea = PageArea.Page;
                }
                else
                {
                    instance.DisplayArea = values.Single();
                }
            }
            {
                // useMaterial defaults to false when omitted.
                var values = element.Attributes().Where(a => a.Name.LocalName == "useMaterial")
                    .Select(a => Boolean.Parse(a.Value));
                if (values.Count() == 0)
                {
                    instance.UseMaterial = false;
                }
                else
                {
                    instance.UseMaterial = values.Single();
                }
            }
            // Collects Guids from Id attributes on every child of
            // imageDataItem/imageDataItemPresentationReferencesImageDataItem, parsing them
            // eagerly.
            var imageDataItemPresentationReferencesImageDataItemList = new List<Guid>(element.Elements().Where(e => e.Name.LocalName == "imageDataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "imageDataItemPresentationReferencesImageDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => System.Guid.Parse(a.Value)));
            // Collects the name attributes from the same children. These are resolved by their
            // last '/' segment once the model exists.
            var imageDataItemPresentationReferencesImageDataItemStringList = new List<string>(element.Elements().Where(e => e.Name.LocalName == "imageDataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "imageDataItemPresentationReferencesImageDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value));
            // The closure captures instance and both lists, so it writes into the object already
            // returned to the caller.
            loadActions.Add((model) =>
            {
                // Each found object is cast to ImageDataItem, and a lookup that returns some other
                // type throws InvalidCastException.
                var imageDataItemPresentationReferencesImageDataItem = new List<ImageDataItem>(imageDataItemPresentationReferencesImageDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<ImageDataItem>().Concat(imageDataItemPresentationReferencesImageDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<ImageDataItem>()));
                // Zero resolved references leave the default. More than one, counting ids and
                // names together, makes SingleOrDefault throw.
                instance.ImageDataItem = imageDataItemPresentationReferencesImageDataItem.SingleOrDefault();
            });

            // The ImageDataItem stays unresolved until loadActions is run against the finished
            // model.
            return instance;
        }
    }
}
