using System;
using System.CodeDom.Compiler;
namespace CalveTor.Carbon
{
	[GeneratedCode("Carbon", "1.0.0.0")]
	public class RegexAssignment : NamedCarbonObject, IVisitable
	{
		public string RegularExpression
		{
			get;
			set;
		}

		public string MatchGroupName
		{
			get;
			set;
		}

		public DataItem DataItemSource
		{
			get;
			set;
		}

		public DataItem DataItemTarget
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
