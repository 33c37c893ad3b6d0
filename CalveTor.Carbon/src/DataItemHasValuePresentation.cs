namespace CalveTor.Carbon
{
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Carbon", "1.0.0.0")]
    public class DataItemHasValuePresentation : CaptionedPresentationItem, IVisitable
    {
        public bool VisibleIfNotSet { get; set; }
        
        public bool Bold { get; set; }
        
        public DataItem DataItem { get; set; }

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
