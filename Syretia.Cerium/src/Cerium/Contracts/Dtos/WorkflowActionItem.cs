using System;
using System.Collections.Generic;
using Syretia.Cerium.Common;
using Syretia.Samarium.ViewModels;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// An action item that runs a workflow of a Carbon package.
    /// </summary>
    public class WorkflowActionItem : ViewableActionItem
    {
        public Guid CarbonPackageId { get; set; }

        public string WorkflowName { get; set; }

        public bool ForceNewInstance { get; set; }

        public bool RequiresVehicleSelection { get; set; }

        public ServiceType ServiceType { get; set; }

        public List<Vehicle> Vehicles { get; set; }

        public Dictionary<string, object> InputParameter { get; set; }
    }
}
