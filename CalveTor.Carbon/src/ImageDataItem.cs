namespace CalveTor.Carbon
{
    using System;
    using System.CodeDom.Compiler;
    
    
    [GeneratedCode("Carbon", "1.0.0.0")]
	public class ImageDataItem : DataItem, IVisitable
	{
        #region Visitor support
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            return visitor.Visit(this);
        }
        #endregion
    }
}
