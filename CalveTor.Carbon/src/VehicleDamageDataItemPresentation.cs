namespace CalveTor.Carbon
{
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Carbon", "1.0.0.0")]
    public class VehicleDamageDataItemPresentation : CaptionedPresentationItem, IVisitable
    {
        public bool CaptureDetails { get; set; }
        
        public bool CaptureDamageType { get; set; }
        
        public bool CaptureNotes { get; set; }
        
        public bool CaptureImage { get; set; }
        
        public VehicleDamageDataItem VehicleDamageDataItem { get; set; }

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
