using System;
using System.CodeDom.Compiler;
namespace CalveTor.Carbon
{
	[GeneratedCode("Carbon", "1.0.0.0")]
	public class BarcodeDisplayPresentation : CaptionedPresentationItem, IVisitable
	{
		public BarcodeFormat Format
		{
			get;
			set;
		}

		public QrCodeErrorCorrection QrErrorCorrection
		{
			get;
			set;
		}

		public int Margin
		{
			get;
			set;
		}

		public int Height
		{
			get;
			set;
		}

		public int Width
		{
			get;
			set;
		}

		public bool ShowText
		{
			get;
			set;
		}

		public ValueProvider DataValueProvider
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
