using System;
using System.CodeDom.Compiler;
namespace CalveTor.Carbon
{
	[GeneratedCode("Carbon", "1.0.0.0")]
	public class DateTimeDataItemPresentation : CaptionedPresentationItem, IVisitable
	{
		public string DateFormat
		{
			get;
			set;
		}

		public bool AllowManualEdit
		{
			get;
			set;
		}

		public bool CaptureDate
		{
			get;
			set;
		}

		public bool CaptureTime
		{
			get;
			set;
		}

		public bool UseNowAsDefault
		{
			get;
			set;
		}

		public string TimeFormat
		{
			get;
			set;
		}

		public string DatePrompt
		{
			get;
			set;
		}

		public string TimePrompt
		{
			get;
			set;
		}

		public DateTimeDataItem DateTimeDataItem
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
