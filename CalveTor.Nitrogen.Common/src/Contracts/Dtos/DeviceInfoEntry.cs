namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
	/// <summary>
	/// One named detail of the device.
	/// </summary>
	public class DeviceInfoEntry
	{
		public DeviceInfoEntry(string key, string value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; set; }

		public string Value { get; set; }
	}
}
