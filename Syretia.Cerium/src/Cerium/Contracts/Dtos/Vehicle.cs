using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Xml.Serialization;
using Syretia.Cerium.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// A vehicle on the policy, with the ids of the services enabled for it.
    /// </summary>
    public class Vehicle
    {
        public string Key { get; set; }

        public string LicensePlateNumber { get; set; }

        public string Description { get; set; }

        public string CoverType { get; set; }

        public List<Guid> EnabledServiceDefinitionIds { get; set; }

        public string LicensePlateNumberWithDescription => $"{LicensePlateNumber} - {Description}";

        /// <summary>
        /// Tapping the vehicle in a selection list announces it.
        /// </summary>
        [XmlIgnore]
        public ICommand SelectVehicleCommand => new Command(() => Messaging.Send(new VehicleClickEvent(this)));
    }
}
