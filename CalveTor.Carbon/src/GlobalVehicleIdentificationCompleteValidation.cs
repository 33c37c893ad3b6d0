using System;
using System.CodeDom.Compiler;
namespace CalveTor.Carbon
{
	[GeneratedCode("Carbon", "1.0.0.0")]
	public class GlobalVehicleIdentificationCompleteValidation : GlobalVehicleIdentificationValidation, IVisitable
	{
		public bool RequiresScannedDisk
		{
			get;
			set;
		}

		public bool RequiresNumberPlate
		{
			get;
			set;
		}

		public bool RequiresVin
		{
			get;
			set;
		}

		public bool RequiresBurnoutSelection
		{
			get;
			set;
		}

		public bool RequiresScanCorrectSelection
		{
			get;
			set;
		}

		public string ScannedDiskRequiredMessage
		{
			get;
			set;
		}

		public string NumberPlateRequiredMessage
		{
			get;
			set;
		}

		public string VinRequiredMessage
		{
			get;
			set;
		}

		public string BurnoutSelectionRequiredMessage
		{
			get;
			set;
		}

		public string ScanCorrectSelectionRequiredMessage
		{
			get;
			set;
		}

		public bool RequiresNumberPlateIfIdentificationPossible
		{
			get;
			set;
		}

		public bool RequiresReference
		{
			get;
			set;
		}

		public string ReferenceRequiredMessage
		{
			get;
			set;
		}

		public bool RequiresReferenceIfIdentificationNotPossible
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
