/*
 * Builds an IconPresentation from one XML element, matching attributes by local name so namespace
 * prefixes are ignored. Id is required and parsed as a Guid, while optional attributes fall back
 * to defaults when absent. Child elements under a fixed two-level wrapper path go to
 * LoadValueProvider with the same loadActions list, and at most one resulting provider is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
// ReSharper disable once SuggestVarOrType_BuiltInTypes
// ReSharper disable once SuggestVarOrType_Elsewhere
// ReSharper disable InlineOutVariableDeclaration
// ReSharper disable TooWideLocalVariableScope
// ReSharper disable InlineTemporaryVariable

namespace CalveTor.Carbon
{
	//////////////////////////////////////////////////////////////////////
	//ATTENTION: 
	//this is a generated class, all changes will be reverted at the next build
	//////////////////////////////////////////////////////////////////////
    public sealed partial class CarbonDeserializer
    {
        #region IconPresentation

        /// <summary>
        /// An attribute repeated under one local name, or text that cannot be parsed, throws rather
        /// than being skipped; this method only passes loadActions on to LoadValueProvider.
        /// </summary>
        private IconPresentation LoadIconPresentation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var result = new IconPresentation();

            // Id must occur exactly once: Single throws if it is missing or repeated, and
            // Guid.Parse throws on malformed text.
            result.DomainInstanceId = Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);

            // An absent attribute gives null, but one present with value "" keeps the empty
            // string.
            if (element.Attributes().Where(a => a.Name.LocalName == "uri").Select(a => a.Value).Count() == 0)
                result.Uri = null;
            else
                result.Uri = element.Attributes().Where(a => a.Name.LocalName == "uri").Select(a => a.Value).Single();

            // A missing alignment defaults to ImageAlignment.None; Enum.Parse is called without
            // ignoreCase, so the text must match a member name's casing or be a number.
            if (element.Attributes().Where(a => a.Name.LocalName == "horizontalAlignment").Select(a => (ImageAlignment)Enum.Parse(typeof(ImageAlignment),a.Value)).Count() == 0)
                result.HorizontalAlignment = ImageAlignment.None;
            else
                result.HorizontalAlignment = element.Attributes().Where(a => a.Name.LocalName == "horizontalAlignment").Select(a => (ImageAlignment)Enum.Parse(typeof(ImageAlignment), a.Value)).Single();

            if (element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value).Count() == 0)
                result.Caption = null;
            else
                result.Caption = element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value).Single();

            if (element.Attributes().Where(a => a.Name.LocalName == "description").Select(a => a.Value).Count() == 0)
                result.Description = null;
            else
                result.Description = element.Attributes().Where(a => a.Name.LocalName == "description").Select(a => a.Value).Single();

            // A missing displayArea defaults to PageArea.Page.
            if (element.Attributes().Where(a => a.Name.LocalName == "displayArea").Select(a => (PageArea)Enum.Parse(typeof(PageArea),a.Value)).Count() == 0)
                result.DisplayArea = PageArea.Page;
            else
                result.DisplayArea = element.Attributes().Where(a => a.Name.LocalName == "displayArea").Select(a => (PageArea)Enum.Parse(typeof(PageArea), a.Value)).Single();

            // Boolean.Parse accepts "true" or "false" in any casing; text such as "1" or "yes"
            // throws.
            if (element.Attributes().Where(a => a.Name.LocalName == "useMaterial").Select(a => Boolean.Parse(a.Value)).Count() == 0)
                result.UseMaterial = false;
            else
                result.UseMaterial = element.Attributes().Where(a => a.Name.LocalName == "useMaterial").Select(a => Boolean.Parse(a.Value)).Single();

            var dynamicUriValueProviderValues = new List<ValueProvider>();
            // Each innermost child is loaded whatever its own element name; only the two wrapper
            // levels are filtered by name.
            foreach (var dynamicUriValueProviderElement in element.Elements().Where(e => e.Name.LocalName == "dynamicUriValueProvider").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "iconPresentationHasDynamicUriValueProvider").SelectMany(e => e.Elements()))
            {
                var valueValue = LoadValueProvider(dynamicUriValueProviderElement, loadActions);
                dynamicUriValueProviderValues.Add(valueValue);
            }

            // No provider leaves null, and two or more make SingleOrDefault throw after all of
            // them were already loaded.
            result.DynamicUriValueProvider = dynamicUriValueProviderValues.SingleOrDefault();

            return result;
        }

        #endregion
    }
}
