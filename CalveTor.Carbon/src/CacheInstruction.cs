namespace CalveTor.Carbon
{
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Carbon", "1.0.0.0")]
    public class CacheInstruction : CarbonObject, IVisitable
    {
        public bool PerUser { get; set; }
        
        public int Days { get; set; }
        
        public int Hours { get; set; }
        
        public int Minutes { get; set; }
        
        public CacheRefreshMode RefreshMode { get; set; }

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
