/*
 * Turns one captured DataInstance into an XElement named after its data item, with a Type
 * attribute that tells what kind of value it holds. The visitor is built around a single instance.
 * The data item's Accept call picks the Visit overload, and that overload reads the value and
 * metadata from the stored instance. GenerateDataItems creates one visitor per captured instance
 * and keys the result by group and item name. Several overloads return null when nothing was
 * captured. LINQ to XML ignores null content, so such items simply vanish from the CapturedData
 * group element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Carbon.Data;

namespace CalveTor.Carbon
{
	public static partial class WorkflowInstanceExtensions
	{
		/// <summary>
		/// Data export visitor for a single data item from a DataInstance.
		/// </summary>
		private class WorkflowDataExportVisitor : CarbonVisitor<XElement>
		{
			/// <summary>
			/// Every Visit overload reads from this instance only; the carbonObject argument
			/// selects the overload and is never read.
			/// </summary>
			private readonly DataInstance _instance;

			public WorkflowDataExportVisitor(DataInstance instance)
			{
				_instance = instance;
			}

			public override XElement Visit(FreeStringDataItem carbonObject)
			{
				// A direct cast: a null value gives an element carrying only the Type attribute.
				var text = (string)_instance.Value;
				return new XElement(_instance.Data.Name,
					new XAttribute("Type", "FreeString"),
					text);
			}

			public override XElement Visit(ImageDataItem carbonObject)
			{
				var path = (string)_instance.Value;
				// An image with no stored path produces no element at all.
				if (string.IsNullOrEmpty(path))
					return null;

				Guid imageId;
				// If no GUID can be recovered from the file name, a fresh random Id is generated,
				// so that image's Id differs on every export.
				if (!Guid.TryParse(GetImageIdFromFileName(Path.GetFileNameWithoutExtension(path)), out imageId))
					imageId = Guid.NewGuid();

				var dateCaptured = _instance.DateCaptured;
				return new XElement(_instance.Data.Name,
					new XAttribute("Id", imageId),
					new XAttribute("Type", "Image"),
					new XAttribute("DateCaptured", dateCaptured.ToString("O")),
					path);
			}

			/// <summary>
			/// For names over 36 characters, this takes the 36 characters after the first 37. A
			/// 73-character name made of two 36-character GUIDs joined by one separator yields the
			/// second GUID. Names of 37 to 72 characters make Substring throw, and the whole name
			/// is returned instead.
			/// </summary>
			private static string GetImageIdFromFileName(string filename)
			{
				try
				{
					return filename.Length > 36 ? filename.Substring(37, 36) : filename;
				}
				catch
				{
					return filename;
				}
			}

			public override XElement Visit(DateTimeDataItem carbonObject)
			{
				// A null date leaves the element empty; otherwise the round-trip "O" format keeps
				// the full precision and the offset kind.
				var date = (DateTime?)_instance.Value;
				string text = null;
				if (date.HasValue)
					text = date.Value.ToString("O");

				return new XElement(_instance.Data.Name,
					new XAttribute("Type", "DateTime"),
					text);
			}

			public override XElement Visit(BooleanDataItem carbonObject)
			{
				// bool.ToString writes "True" or "False"; a null value leaves the element without
				// text.
				var flag = (bool?)_instance.Value;
				return new XElement(_instance.Data.Name,
					new XAttribute("Type", "Boolean"),
					flag.HasValue ? flag.Value.ToString() : null);
			}

			public override XElement Visit(TernaryDataItem carbonObject)
			{
				// The "as" cast means a non-string value is exported as an empty element rather
				// than throwing.
				var text = _instance.Value as string;
				return new XElement(_instance.Data.Name,
					new XAttribute("Type", "Ternary"),
					text);
			}

			public override XElement Visit(ChoiceDataItem carbonObject)
			{
				var key = string.Empty;
				var displayValue = string.Empty;

				// With no choice, both Key and text are empty strings; the Key attribute is always
				// present.
				if (_instance.Value != null)
				{
					// Unboxes the stored pair; a value of any other type throws
					// InvalidCastException here.
					var choice = (KeyValuePair<string, string>)_instance.Value;
					key = choice.Key ?? string.Empty;
					displayValue = choice.Value;
				}

				return new XElement(_instance.Data.Name,
					new XAttribute("Type", "Choice"),
					new XAttribute("Key", key),
					displayValue);
			}

			public override XElement Visit(GuidDataItem carbonObject)
			{
				var id = Guid.Empty;
				// A string value must parse as a GUID or the export throws; a boxed Guid is used
				// as is; anything else, including null, exports Guid.Empty.
				var text = _instance.Value as string;

				if (text != null)
				{
					if (!Guid.TryParse(text, out id))
						throw new Exception(string.Format("Unable to cast {0} to a Guid for {1}", _instance.Value, _instance.Data.Name));
				}
				else if (_instance.Value is Guid)
				{
					id = (Guid)_instance.Value;
				}

				// "N" writes 32 hex digits with no hyphens.
				return new XElement(_instance.Data.Name,
					new XAttribute("Type", "Guid"),
					id.ToString("N"));
			}

			public override XElement Visit(VehicleLicenseDiskDataItem carbonObject)
			{
				var rawData = (string)_instance.Value;
				return new XElement(_instance.Data.Name,
					new XAttribute("Type", "VehicleLicense"),
					rawData);
			}

			public override XElement Visit(VehicleIdentificationDataItem carbonObject)
			{
				var identification = _instance.Value as VehicleIdentificationData;
				if (identification == null)
					return null;

				XElement colorElement = null;
				// Each selection becomes a child whose text is the key (empty if null) and whose
				// DisplayValue attribute is the pair's value.
				if (identification.SelectedColor.HasValue)
				{
					var color = identification.SelectedColor.Value;
					colorElement = new XElement("SelectedColor",
						new XAttribute("Type", "Selection"),
						new XAttribute("DisplayValue", color.Value),
						color.Key ?? string.Empty);
				}

				XElement makeElement = null;
				if (identification.SelectedMake.HasValue)
				{
					var make = identification.SelectedMake.Value;
					makeElement = new XElement("SelectedMake",
						new XAttribute("Type", "Selection"),
						new XAttribute("DisplayValue", make.Value),
						make.Key ?? string.Empty);
				}

				XElement modelElement = null;
				if (identification.SelectedModel.HasValue)
				{
					var vehicleModel = identification.SelectedModel.Value;
					modelElement = new XElement("SelectedModel",
						new XAttribute("Type", "Selection"),
						new XAttribute("DisplayValue", vehicleModel.Value),
						vehicleModel.Key ?? string.Empty);
				}

				// IdentificationPossible wins over Burnout: only one of the two is written. Null
				// entries are skipped. Reference is listed after the child elements, yet LINQ to
				// XML still adds it as an attribute.
				return new XElement(_instance.Data.Name,
					new XAttribute("Type", "VehicleIdentification"),
					identification.IsIdentificationPossible.HasValue
						? new XAttribute("IdentificationPossible", identification.IsIdentificationPossible)
						: identification.IsBurnout.HasValue
							? new XAttribute("Burnout", identification.IsBurnout)
							: null,
					identification.IsLicenseDiskAvailable.HasValue
						? new XAttribute("LicenseDiskAvailable", identification.IsLicenseDiskAvailable)
						: null,
					identification.IsLicenseDiskDetailCorrect.HasValue
						? new XAttribute("LicenseDetailCorrect", identification.IsLicenseDiskDetailCorrect)
						: null,
					!string.IsNullOrEmpty(identification.EnteredLicensePlateNumber)
						? new XAttribute("EnteredLicensePlateNumber", identification.EnteredLicensePlateNumber)
						: null,
					!string.IsNullOrEmpty(identification.EnteredVin)
						? new XAttribute("EnteredVin", identification.EnteredVin)
						: null,
					colorElement,
					makeElement,
					modelElement,
					identification.LicenseDisk != null
						? new XElement("ScannedLicenseDisk",
							new XAttribute("Type", "VehicleLicense"),
							identification.LicenseDisk.RawData)
						: null,
					!string.IsNullOrEmpty(identification.Reference)
						? new XAttribute("Reference", identification.Reference)
						: null);
			}

			public override XElement Visit(StockIdDataItem carbonObject)
			{
				var stockId = (string)_instance.Value;
				return new XElement(_instance.Data.Name,
					new XAttribute("Type", "StockId"),
					stockId);
			}

			public override XElement Visit(StockTakeDataItem carbonObject)
			{
				// A missing or wrongly typed stock-take value produces no element.
				var stockTake = _instance.Value as StockTakeData;
				if (stockTake == null)
					return null;

				// Only items holding at least one of custom id, plate, scanned disk or scanned
				// stock id are written. Each helper returns null for a missing part, so an item
				// holds only the children it has.
				return new XElement(_instance.Data.Name,
					new XAttribute("Type", "StockTake"),
					stockTake.DateStarted.HasValue ? new XAttribute("Started", stockTake.DateStarted) : null,
					stockTake.DateEnded.HasValue ? new XAttribute("Ended", stockTake.DateEnded) : null,
					stockTake.StockTakeItems
						.Where(sti => !string.IsNullOrEmpty(sti.CustomId)
							|| !string.IsNullOrEmpty(sti.EnteredLicensePlate)
							|| sti.ScannedLicenseDisk != null
							|| sti.ScannedStockId != null)
						.Select(item => new XElement("StockTakeItem",
							new XAttribute("Type", "StockTakeItem"),
							GetCustomIdForStockTakeItem(item),
							GetScannedStockIdForStockTakeItem(item),
							GetScannedLicenseDiskForStockTakeItem(item),
							GetEnteredLicensePlateForStockTakeItem(item))));
			}

			private XElement GetCustomIdForStockTakeItem(StockTakeItem stockTakeItem)
			{
				if (string.IsNullOrEmpty(stockTakeItem.CustomId))
					return null;

				return new XElement("CustomId",
					new XAttribute("Type", "FreeString"),
					stockTakeItem.CustomId);
			}

			private XElement GetScannedStockIdForStockTakeItem(StockTakeItem stockTakeItem)
			{
				if (stockTakeItem.ScannedStockId == null)
					return null;

				// The scanned stock id is written as a StockItem child, keeping its capture time
				// in round-trip format.
				return new XElement("StockItem",
					new XAttribute("Type", "StockId"),
					new XAttribute("DateCaptured", stockTakeItem.ScannedStockId.DateCaptured.ToString("O")),
					stockTakeItem.ScannedStockId.RawData);
			}

			private XElement GetScannedLicenseDiskForStockTakeItem(StockTakeItem stockTakeItem)
			{
				if (stockTakeItem.ScannedLicenseDisk == null)
					return null;

				return new XElement("ScannedLicenseDisk",
					new XAttribute("Type", "VehicleLicense"),
					stockTakeItem.ScannedLicenseDisk.RawData);
			}

			private XElement GetEnteredLicensePlateForStockTakeItem(StockTakeItem stockTakeItem)
			{
				if (string.IsNullOrEmpty(stockTakeItem.EnteredLicensePlate))
					return null;

				return new XElement("EnteredLicensePlateNumber",
					new XAttribute("Type", "FreeString"),
					stockTakeItem.EnteredLicensePlate);
			}

			public override XElement Visit(ListDataItem carbonObject)
			{
				// A value that is not a DictionaryMessage leaves just the Type attribute.
				// Otherwise each key becomes an Item with a Key attribute and the entry as text.
				var list = _instance.Value as DictionaryMessage;
				return new XElement(_instance.Data.Name,
					new XAttribute("Type", "List"),
					list?.Keys.Select(k => new XElement("Item", new XAttribute("Key", k), list[k])));
			}

			public override XElement Visit(SelectionDataItem carbonObject)
			{
				string key = null;
				var displayValue = string.Empty;
				var value = _instance.Value;

				// A boxed default pair (null key, null value) counts as no selection, giving empty
				// DisplayValue and no text. A plain string value is used as the key with an empty
				// DisplayValue.
				if (value != null && !value.Equals(default(KeyValuePair<string, string>)))
				{
					if (value is KeyValuePair<string, string>)
					{
						var selection = (KeyValuePair<string, string>)value;
						key = selection.Key ?? string.Empty;
						displayValue = selection.Value;
					}
					else if (value is string)
					{
						key = (string)value;
					}
				}

				return new XElement(_instance.Data.Name,
					new XAttribute("Type", "Selection"),
					new XAttribute("DisplayValue", displayValue),
					key);
			}

			public override XElement Visit(VehicleDamageDataItem carbonObject)
			{
				// Direct cast: null exports nothing. Each damage lists its section, its Types as
				// text, its notes, and its images, each named by the image's own Name.
				var damageData = (VehicleDamageData)_instance.Value;
				if (damageData == null)
					return null;

				return new XElement(_instance.Data.Name,
					new XAttribute("Type", "VehicleDamage"),
					damageData.Damages.Select(d => new XElement("Damage",
						new XAttribute("Section", d.Section),
						new XAttribute("DamageType", d.Types.ToString()),
						new XElement("Notes", d.Notes),
						new XElement("Images",
							d.Images.Select(i => new XElement(i.Name,
								new XAttribute("Id", i.Id),
								new XAttribute("Type", "Image"),
								new XAttribute("DateCaptured", i.DateCaptured.ToString("O")),
								i.Path))))));
			}
		}
	}
}
