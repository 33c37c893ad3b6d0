using System;
using System.CodeDom.Compiler;
namespace CalveTor.Carbon
{
	[GeneratedCode("Carbon", "1.0.0.0")]
	public class VehicleIdentificationDataItemPresentation : CaptionedPresentationItem, IVisitable
	{
		public bool DisplayScannedLicensePlateNumber
		{
			get;
			set;
		}

		public bool DisplayScannedMakeAndModel
		{
			get;
			set;
		}

		public bool DisplayScannedDescription
		{
			get;
			set;
		}

		public bool DisplayScannedColor
		{
			get;
			set;
		}

		public bool DisplayScannedVin
		{
			get;
			set;
		}

		public bool DisplayScannedEngineNumber
		{
			get;
			set;
		}

		public bool DisplayScannedExpiryDate
		{
			get;
			set;
		}

		public bool DisplayScannedAdditionalInformation
		{
			get;
			set;
		}

		public bool AllowCapturingVin
		{
			get;
			set;
		}

		public bool AllowCapturingColor
		{
			get;
			set;
		}

		public bool AllowCapturingMake
		{
			get;
			set;
		}

		public bool AllowCapturingModels
		{
			get;
			set;
		}

		public bool AllowCapturingUnidentified
		{
			get;
			set;
		}

		public bool AllowCapturingCorrectlyScanned
		{
			get;
			set;
		}

		public bool DisplayScannedSuccess
		{
			get;
			set;
		}

		public bool AllowCapturingReference
		{
			get;
			set;
		}

		public VehicleIdentificationDataItem VehicleIdentificationDataItem
		{
			get;
			set;
		}

		public ListDataItem MakesListDataItem
		{
			get;
			set;
		}

		public ListDataItem ModelsListDataItem
		{
			get;
			set;
		}

		public override void Accept(ICarbonVisitor visitor)
		{
			if (visitor == null)
			{
				throw new System.ArgumentNullException("visitor");
			}
			visitor.Visit(this);
		}

		public override T Accept<T>(ICarbonVisitor<T> visitor)
		{
			if (visitor == null)
			{
				throw new System.ArgumentNullException("visitor");
			}
			return visitor.Visit(this);
		}
	}
}
