using System;

namespace CalveTor.Neon.Common.Messages.Dtos
{
    /// <summary>
    /// Records a finished workflow for a package, identified by package id, workflow instance and
    /// document type.
    /// </summary>
    public class CompletedCarbonWorkflow
    {
        public CompletedCarbonWorkflow()
        { }

        /// <summary>
        /// This is the package id in Carbon
        /// </summary>
        public Guid CarbonPackageId { get; set; }

        /// <summary>
        /// This is the workflow in Carbon
        /// </summary>
        public Guid WorkflowInstanceId { get; set; }

        /// <summary>
        /// This is the document type submitted to carbon
        /// </summary>
        public String DocType { get; set; }              

        /// <summary>
        /// Offset-aware so completion time keeps its time zone.
        /// </summary>
        public DateTimeOffset DateCompleted { get; set; }      
    }      
}
