using System;
using System.CodeDom.Compiler;
namespace CalveTor.Carbon
{
	[GeneratedCode("Carbon", "1.0.0.0")]
	public class StockTakeDataItemPresentation : CaptionedPresentationItem, IVisitable
	{
		public bool AllowCustomFreeString
		{
			get;
			set;
		}

		public bool AllowStockId
		{
			get;
			set;
		}

		public bool AllowLicenseDisk
		{
			get;
			set;
		}

		public bool RequireCustomFreeString
		{
			get;
			set;
		}

		public bool RequireStockId
		{
			get;
			set;
		}

		public bool RequiredLicenseDisk
		{
			get;
			set;
		}

		public bool AllowLicensePlateOverride
		{
			get;
			set;
		}

		public string CustomFreeStringPrompt
		{
			get;
			set;
		}

		public StockTakeDataItem StockTakeDataItem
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
