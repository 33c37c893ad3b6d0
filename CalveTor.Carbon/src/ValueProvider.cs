namespace CalveTor.Carbon
{
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Carbon", "1.0.0.0")]
    public abstract class ValueProvider : CarbonObject, IVisitable
    {
        public int Index { get; set; }
    }
}
