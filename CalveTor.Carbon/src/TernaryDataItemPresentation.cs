namespace CalveTor.Carbon
{
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Carbon", "1.0.0.0")]
    public class TernaryDataItemPresentation : CaptionedPresentationItem, IVisitable
    {
        public TernaryPresentationType PresentationType { get; set; }
        
        public string FalsePrompt { get; set; }
        
        public string TruePrompt { get; set; }
        
        public string TernaryPrompt { get; set; }
        
        public bool HidePrompts { get; set; }
        
        public string TrueValue { get; set; }
        
        public string FalseValue { get; set; }
        
        public string TernaryValue { get; set; }
        
        public FreeStringDataItem FreeStringDataItem { get; set; }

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
