using System.Collections.Generic;
using Syretia.Cerium.Common;
using Syretia.Samarium.ViewModels;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// An action item that requests assistance with one of the enabled services listed under it;
    /// SelectedService is set once one of them is chosen.
    /// </summary>
    public class RequestAssistanceActionItem : ViewableActionItem
    {
        public ServiceType ServiceType { get; set; }

        public List<EnabledService> EnabledServices { get; set; }

        public List<Vehicle> Vehicles { get; set; }

        public bool ForceNewInstance { get; set; }

        public bool RequiresDestinationSelection { get; set; }

        public EnabledService SelectedService { get; set; }
    }
}
