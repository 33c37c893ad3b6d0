/*
 * Two loaders turn XML elements into presentation objects, one for image data item signatures and
 * one for ternary data items. Each reads a required Id attribute as a Guid and copies optional
 * attributes, using a fixed default when one is absent. Each then collects references to a target
 * data item, by Guid and by name, from nested child elements. Those references are resolved
 * against a CarbonModel, so each loader appends a closure to loadActions instead of resolving them
 * itself. It returns the instance before that closure runs, so the associated data item is set
 * only when the caller later invokes the action with the model.
 */
#pragma warning disable 1591

namespace CalveTor.Carbon
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;
	
	
	public sealed partial class CarbonDeserializer
	{
		/// <summary>
		/// Single on the Id attribute throws if the element has no Id or more than one attribute
		/// with that local name, and Guid.Parse throws on a malformed value, so a bad element stops
		/// loading here.
		/// </summary>
		private ImageDataItemSignaturePresentation LoadImageDataItemSignaturePresentation(XElement element, List<Action<CarbonModel>> loadActions)
		{
			var instance = new ImageDataItemSignaturePresentation();
			instance.DomainInstanceId = Guid.Parse(element.Attributes().Single((a) => a.Name.LocalName == "Id").Value);
			// Matching is by local name only, so attributes in different namespaces can share a
			// name; in that case Count is not zero and Single throws. The query is deferred and is
			// enumerated again by both Count and Single.
			var captionAttributeValues = from a in element.Attributes() where a.Name.LocalName == "caption" select new {
						    Value = a.Value,
					};
			if (captionAttributeValues.Count() == 0)
			{
				instance.Caption = null;
			}
			else
			{
				instance.Caption = captionAttributeValues.Single().Value;
			}
			var descriptionAttributeValues = from a in element.Attributes() where a.Name.LocalName == "description" select new {
						    Value = a.Value,
					};
			if (descriptionAttributeValues.Count() == 0)
			{
				instance.Description = null;
			}
			else
			{
				instance.Description = descriptionAttributeValues.Single().Value;
			}
			var displayAreaAttributeValues = from a in element.Attributes() where a.Name.LocalName == "displayArea" select new {
						    // Enum.Parse with only a type and string is case-sensitive and throws
						    // for a name that is not a PageArea member.
						    Value = ((PageArea)Enum.Parse(typeof(PageArea), a.Value)),
					};
			if (displayAreaAttributeValues.Count() == 0)
			{
				// An absent displayArea falls back to PageArea.Page instead of the enum's default
				// value.
				instance.DisplayArea = PageArea.Page;
			}
			else
			{
				instance.DisplayArea = displayAreaAttributeValues.Single().Value;
			}
			var useMaterialAttributeValues = from a in element.Attributes() where a.Name.LocalName == "useMaterial" select new {
						    // Boolean.Parse accepts "true" or "false" in any case, and throws
						    // FormatException for other text such as "1".
						    Value = Boolean.Parse(a.Value),
					};
			if (useMaterialAttributeValues.Count() == 0)
			{
				instance.UseMaterial = false;
			}
			else
			{
				instance.UseMaterial = useMaterialAttributeValues.Single().Value;
			}
			// [REGION] [BEGIN] [Load forward associations from imageDataItemSignaturePresentationReferencesImageDataItem]
			var imageDataItemSignaturePresentationReferencesImageDataItemGuids =
			    from e in element.Elements()
				where e.Name.LocalName == "imageDataItem"
				from e1 in e.Elements()
				where e1.Name.LocalName == "imageDataItemSignaturePresentationReferencesImageDataItem"
				from e2 in e1.Elements()
				from a in e2.Attributes()
				where a.Name.LocalName == "Id" // id attribute names for associations are expected to be consistent in the xml
				select new {
				    Value = Guid.Parse(a.Value),
				};
			
			// The Guids are copied into a list now, so parse errors surface while reading. The
			// closure then captures plain values rather than re-running the query over the XML
			// later.
			var imageDataItemSignaturePresentationReferencesImageDataItemGuidList = new List<Guid>(imageDataItemSignaturePresentationReferencesImageDataItemGuids.Select((v) => v.Value));
			// [REGION] [END] [Load forward association to Image Data Item]
			// [REGION] [BEGIN] [Load forward association to image data item using linked lines by name, if needed]
			var imageDataItemSignaturePresentationReferencesImageDataItemNames =
			    from e in element.Elements()
				where e.Name.LocalName == "imageDataItem"
				from e1 in e.Elements()
				where e1.Name.LocalName == "imageDataItemSignaturePresentationReferencesImageDataItem"
				from e2 in e1.Elements()
				from a in e2.Attributes()
				where a.Name.LocalName == "name" // name attribute names for linked associations are always expected to be consistent in the xml
				select new {
				    Value = a.Value,
				};
			// The same reference elements are scanned again for name attributes. If one reference
			// carries both Id and name, it adds an entry to both lists.
			var imageDataItemSignaturePresentationReferencesImageDataItemNameList = new List<string>(imageDataItemSignaturePresentationReferencesImageDataItemNames.Select((v) => v.Value));
			
			// Resolution is postponed until the action receives the model, because the referenced
			// item may be loaded after this element.
			loadActions.Add((model) =>
			{
				var imageDataItemSignaturePresentationReferencesImageDataItem =
				    from v in imageDataItemSignaturePresentationReferencesImageDataItemGuidList
				    select model.FindSelfOrChildByDomainInstanceId(v);
				var imageDataItemSignaturePresentationReferencesImageDataItemByLinkedLines =
				    from l in imageDataItemSignaturePresentationReferencesImageDataItemNameList
					let n = l.Split('/').Last()
				    select model.FindSelfOrChildByName(n);
				// Id matches come before name matches. Cast throws InvalidCastException if a
				// lookup returns an object that is not an ImageDataItem.
				var imageDataItemSignaturePresentationReferencesImageDataItemList = new List<ImageDataItem>(
					imageDataItemSignaturePresentationReferencesImageDataItem.Concat(imageDataItemSignaturePresentationReferencesImageDataItemByLinkedLines).Cast<ImageDataItem>()
					);
				// With no references the property becomes null. Two or more entries in total throw
				// InvalidOperationException, even when they resolve to the same item, for example
				// one reference carrying both Id and name.
				instance.ImageDataItem = imageDataItemSignaturePresentationReferencesImageDataItemList.SingleOrDefault();
			});
			// [REGION] [END] [Load forward association to image data item using linked lines by name]
			return instance;
		}
		
		/// <summary>
		/// Same pattern as the signature loader, with more optional attributes. A missing
		/// presentationType becomes Buttons, missing prompt and value strings become null, and
		/// missing hidePrompts becomes false. The reference resolves to a FreeStringDataItem.
		/// </summary>
		private TernaryDataItemPresentation LoadTernaryDataItemPresentation(XElement element, List<Action<CarbonModel>> loadActions)
		{
			var instance = new TernaryDataItemPresentation();
			instance.DomainInstanceId = Guid.Parse(element.Attributes().Single((a) => a.Name.LocalName == "Id").Value);
			var presentationTypeAttributeValues = from a in element.Attributes() where a.Name.LocalName == "presentationType" select new {
						    // Enum.Parse is case-sensitive here too and throws for text that is
						    // not a TernaryPresentationType member.
						    Value = ((TernaryPresentationType)Enum.Parse(typeof(TernaryPresentationType), a.Value)),
					};
			if (presentationTypeAttributeValues.Count() == 0)
			{
				instance.PresentationType = TernaryPresentationType.Buttons;
			}
			else
			{
				instance.PresentationType = presentationTypeAttributeValues.Single().Value;
			}
			var falsePromptAttributeValues = from a in element.Attributes() where a.Name.LocalName == "falsePrompt" select new {
						    Value = a.Value,
					};
			if (falsePromptAttributeValues.Count() == 0)
			{
				instance.FalsePrompt = null;
			}
			else
			{
				instance.FalsePrompt = falsePromptAttributeValues.Single().Value;
			}
			var truePromptAttributeValues = from a in element.Attributes() where a.Name.LocalName == "truePrompt" select new {
						    Value = a.Value,
					};
			if (truePromptAttributeValues.Count() == 0)
			{
				instance.TruePrompt = null;
			}
			else
			{
				instance.TruePrompt = truePromptAttributeValues.Single().Value;
			}
			var ternaryPromptAttributeValues = from a in element.Attributes() where a.Name.LocalName == "ternaryPrompt" select new {
						    Value = a.Value,
					};
			if (ternaryPromptAttributeValues.Count() == 0)
			{
				instance.TernaryPrompt = null;
			}
			else
			{
				instance.TernaryPrompt = ternaryPromptAttributeValues.Single().Value;
			}
			var hidePromptsAttributeValues = from a in element.Attributes() where a.Name.LocalName == "hidePrompts" select new {
						    // Boolean.Parse throws FormatException for anything other than "true"
						    // or "false", ignoring case.
						    Value = Boolean.Parse(a.Value),
					};
			if (hidePromptsAttributeValues.Count() == 0)
			{
				instance.HidePrompts = false;
			}
			else
			{
				instance.HidePrompts = hidePromptsAttributeValues.Single().Value;
			}
			var trueValueAttributeValues = from a in element.Attributes() where a.Name.LocalName == "trueValue" select new {
						    Value = a.Value,
					};
			if (trueValueAttributeValues.Count() == 0)
			{
				instance.TrueValue = null;
			}
			else
			{
				instance.TrueValue = trueValueAttributeValues.Single().Value;
			}
			var falseValueAttributeValues = from a in element.Attributes() where a.Name.LocalName == "falseValue" select new {
						    Value = a.Value,
					};
			if (falseValueAttributeValues.Count() == 0)
			{
				instance.FalseValue = null;
			}
			else
			{
				instance.FalseValue = falseValueAttributeValues.Single().Value;
			}
			var ternaryValueAttributeValues = from a in element.Attributes() where a.Name.LocalName == "ternaryValue" select new {
						    Value = a.Value,
					};
			if (ternaryValueAttributeValues.Count() == 0)
			{
				instance.TernaryValue = null;
			}
			else
			{
				instance.TernaryValue = ternaryValueAttributeValues.Single().Value;
			}
			// From here on the attributes match the ones the signature loader reads, with the same
			// defaults.
			var captionAttributeValues = from a in element.Attributes() where a.Name.LocalName == "caption" select new {
						    Value = a.Value,
					};
			if (captionAttributeValues.Count() == 0)
			{
				instance.Caption = null;
			}
			else
			{
				instance.Caption = captionAttributeValues.Single().Value;
			}
			var descriptionAttributeValues = from a in element.Attributes() where a.Name.LocalName == "description" select new {
						    Value = a.Value,
					};
			if (descriptionAttributeValues.Count() == 0)
			{
				instance.Description = null;
			}
			else
			{
				instance.Description = descriptionAttributeValues.Single().Value;
			}
			var displayAreaAttributeValues = from a in element.Attributes() where a.Name.LocalName == "displayArea" select new {
						    Value = ((PageArea)Enum.Parse(typeof(PageArea), a.Value)),
					};
			if (displayAreaAttributeValues.Count() == 0)
			{
				instance.DisplayArea = PageArea.Page;
			}
			else
			{
				instance.DisplayArea = displayAreaAttributeValues.Single().Value;
			}
			var useMaterialAttributeValues = from a in element.Attributes() where a.Name.LocalName == "useMaterial" select new {
						    Value = Boolean.Parse(a.Value),
					};
			if (useMaterialAttributeValues.Count() == 0)
			{
				instance.UseMaterial = false;
			}
			else
			{
				instance.UseMaterial = useMaterialAttributeValues.Single().Value;
			}
			// [REGION] [BEGIN] [Load forward associations from ternaryDataItemPresentationReferencesFreeStringDataItem]
			var ternaryDataItemPresentationReferencesFreeStringDataItemGuids =
			    from e in element.Elements()
				where e.Name.LocalName == "freeStringDataItem"
				from e1 in e.Elements()
				where e1.Name.LocalName == "ternaryDataItemPresentationReferencesFreeStringDataItem"
				from e2 in e1.Elements()
				from a in e2.Attributes()
				where a.Name.LocalName == "Id" // id attribute names for associations are expected to be consistent in the xml
				select new {
				    Value = Guid.Parse(a.Value),
				};
			
			// The values are captured now so the deferred action does not read the XML again.
			var ternaryDataItemPresentationReferencesFreeStringDataItemGuidList = new List<Guid>(ternaryDataItemPresentationReferencesFreeStringDataItemGuids.Select((v) => v.Value));
			// [REGION] [END] [Load forward association to Free String Data Item]
			// [REGION] [BEGIN] [Load forward association to free string data item using linked lines by name, if needed]
			var ternaryDataItemPresentationReferencesFreeStringDataItemNames =
			    from e in element.Elements()
				where e.Name.LocalName == "freeStringDataItem"
				from e1 in e.Elements()
				where e1.Name.LocalName == "ternaryDataItemPresentationReferencesFreeStringDataItem"
				from e2 in e1.Elements()
				from a in e2.Attributes()
				where a.Name.LocalName == "name" // name attribute names for linked associations are always expected to be consistent in the xml
				select new {
				    Value = a.Value,
				};
			var ternaryDataItemPresentationReferencesFreeStringDataItemNameList = new List<string>(ternaryDataItemPresentationReferencesFreeStringDataItemNames.Select((v) => v.Value));
			
			// This runs only when the caller invokes loadActions with the model. Until then
			// FreeStringDataItem is not assigned by this method.
			loadActions.Add((model) =>
			{
				var ternaryDataItemPresentationReferencesFreeStringDataItem =
				    from v in ternaryDataItemPresentationReferencesFreeStringDataItemGuidList
				    select model.FindSelfOrChildByDomainInstanceId(v);
				var ternaryDataItemPresentationReferencesFreeStringDataItemByLinkedLines =
				    from l in ternaryDataItemPresentationReferencesFreeStringDataItemNameList
					let n = l.Split('/').Last()
				    select model.FindSelfOrChildByName(n);
				var ternaryDataItemPresentationReferencesFreeStringDataItemList = new List<FreeStringDataItem>(
					ternaryDataItemPresentationReferencesFreeStringDataItem.Concat(ternaryDataItemPresentationReferencesFreeStringDataItemByLinkedLines).Cast<FreeStringDataItem>()
					);
				// SingleOrDefault leaves null when nothing was referenced and throws when more
				// than one entry was collected from Ids and names combined.
				instance.FreeStringDataItem = ternaryDataItemPresentationReferencesFreeStringDataItemList.SingleOrDefault();
			});
			// [REGION] [END] [Load forward association to free string data item using linked lines by name]
			return instance;
		}
	}
}
#pragma warning restore 1591
