namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
	/// <summary>
	/// Holds the barcode type together with the decoded text, and both are fixed once set.
	/// </summary>
	public class BarcodeScanResult
	{
		public BarcodeType BarcodeType { get; }

		public string Text { get; }

		public BarcodeScanResult(BarcodeType type, string text)
		{
			BarcodeType = type;
			Text = text;
		}
	}
}
