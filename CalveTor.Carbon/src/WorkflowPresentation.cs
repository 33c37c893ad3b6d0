namespace CalveTor.Carbon
{
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Carbon", "1.0.0.0")]
    public class WorkflowPresentation : NamedCarbonObject, IVisitable
    {
        public string DisplayName { get; set; }
        
        public string GroupDisplayName { get; set; }
        
        public int Order { get; set; }
        
        public int GroupOrder { get; set; }
        
        public Workflow Workflow { get; set; }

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
