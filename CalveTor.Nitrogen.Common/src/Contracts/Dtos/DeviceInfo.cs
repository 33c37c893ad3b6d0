/*
 * Gathers platform, OS version, manufacturer, model and device idiom, plus optional extra
 * key/value entries, and flattens them into entry lists and one-line text for logging. The
 * description properties build the lists and join them through GetDescriptionOfEntries. Every read
 * rebuilds the lists from the current values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
	public class DeviceInfo
	{
		public DeviceInfo(string osVersion, string manufacturer, string model)
		{
			// Platform and idiom come from Xamarin.Forms Device when the object is built; the
			// other values are passed in.
			OsPlatform = Device.OS;
			OsVersion = osVersion;
			Manufacturer = manufacturer;
			Model = model;
			TypeOfDevice = Device.Idiom;
		}

		public TargetPlatform OsPlatform { get; }

		public string OsVersion { get; }

		public string Manufacturer { get; }

		public string Model { get; }

		public TargetIdiom TypeOfDevice { get; }

		public DeviceInfoEntry[] OtherDeviceInfoEntries { get; set; }

		public string DescriptionOfAllDeviceInfo
		{
			get
			{
				List<DeviceInfoEntry> allEntries = ListOfAllDeviceInfoEntriesForLogger;
				return GetDescriptionOfEntries(allEntries);
			}
		}

		public string DescriptionOfOtherDeviceInfoEntries
		{
			get
			{
				List<DeviceInfoEntry> otherDeviceEntries = ListOfOtherDeviceInfoEntries;
				return GetDescriptionOfEntries(otherDeviceEntries);
			}
		}

		public List<DeviceInfoEntry> ListOfAllDeviceInfoEntriesForLogger
		{
			get
			{
				// The five fixed entries come first, with null strings shown as "Not set",
				// followed by copies of the extra entries.
				const string notSet = "Not set";
				List<DeviceInfoEntry> allDeviceEntries = new List<DeviceInfoEntry>
				{
					new DeviceInfoEntry("os", OsPlatform.ToString()),
					new DeviceInfoEntry("os-Version", OsVersion ?? notSet),
					new DeviceInfoEntry("manufacturer", Manufacturer ?? notSet),
					new DeviceInfoEntry("model", Model ?? notSet),
					new DeviceInfoEntry("type-of-device", TypeOfDevice.ToString())
				};
				allDeviceEntries.AddRange(ListOfOtherDeviceInfoEntries);
				return allDeviceEntries;
			}
		}

		public List<DeviceInfoEntry> ListOfOtherDeviceInfoEntries
		{
			get
			{
				// Returns a new list of new entries on each read. The list is empty when
				// OtherDeviceInfoEntries is null.
				List<DeviceInfoEntry> otherDeviceEntries = new List<DeviceInfoEntry>();
				if (OtherDeviceInfoEntries != null)
				{
					otherDeviceEntries.AddRange(OtherDeviceInfoEntries.Select(entry => new DeviceInfoEntry(entry.Key, entry.Value)));
				}

				return otherDeviceEntries;
			}
		}

		private string GetDescriptionOfEntries(List<DeviceInfoEntry> listOfDeviceInfoEntries)
		{
			StringBuilder builder = new StringBuilder();
			foreach (DeviceInfoEntry entry in listOfDeviceInfoEntries)
			{
				// Each entry ends with a space and a tab, as in "os: iOS \tmodel: X \t". An empty
				// list gives an empty string.
				builder.AppendFormat("{0}: {1} \t", entry.Key, entry.Value);
			}

			return builder.ToString();
		}
	}
}
