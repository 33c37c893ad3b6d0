namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    
    
    [GeneratedCode("Carbon", "1.0.0.0")]
	public class CarbonModel : NamedCarbonObject, IVisitable
	{
        
        public Int32 PackageVersionMajor { get; set; }
        
        public Int32 PackageVersionMinor { get; set; }
        
        public Int32 PackageVersionBuild { get; set; }
        
        public Guid PackageId { get; set; }
        
        public IEnumerable<DataGroup> DataGroups { get; set; }
        
        public WorkflowLogic WorkflowLogic { get; set; }
        
        public GlobalValidationLogic GlobalValidationLogic { get; set; }
        
        public IEnumerable<Presentation> Presentations { get; set; }
		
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
