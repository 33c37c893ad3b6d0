namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Carbon", "1.0.0.0")]
    public class ValidationPrerequisite : CarbonObject, IVisitable
    {
        public bool NegateAnswer { get; set; }
        
        public BinaryBooleanOperation GroupsOperation { get; set; }
        
        public IEnumerable<ConditionGroup> ConditionGroups { get; set; }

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
