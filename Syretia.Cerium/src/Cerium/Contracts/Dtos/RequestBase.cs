using System;
using System.Xml.Serialization;
using Syretia.Cerium.Common;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// A request the member made: an assistance request or a completed workflow.
    /// </summary>
    [XmlInclude(typeof(AssistanceRequest))]
    [XmlInclude(typeof(WorkflowRequest))]
    public abstract class RequestBase
    {
        public DateTime CreationDateTime { get; set; }

        public ServiceType ServiceType { get; set; }

        public Vehicle Vehicle { get; set; }

        public RequestStateBase RequestStateBase { get; set; } = new RequestStateBase();

        public abstract string GetTitle();
    }
}
