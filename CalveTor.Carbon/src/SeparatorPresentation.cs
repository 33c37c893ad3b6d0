using System;
using System.CodeDom.Compiler;
namespace CalveTor.Carbon
{
	[GeneratedCode("Carbon", "1.0.0.0")]
	public class SeparatorPresentation : PresentationItem, IVisitable
	{
		public bool HorizontalLine
		{
			get;
			set;
		}

		public double Height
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
