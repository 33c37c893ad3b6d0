/*
 * Carries a device's position report as a JSON document: a LatLon with its timestamp, device and
 * person identifiers, status, services, dispatch preferences, and delegate and vehicle details.
 * Every property is settable and maps to an explicit JSON key, so the key strings, not the
 * property names, decide the wire format.
 */
using System;
using Newtonsoft.Json;

namespace CalveTor.Iron.Common
{
    public sealed class LocationDto
    {
        [JsonProperty(PropertyName = "location")]
        public LatLon Location { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the sender's offset in the serialized value instead of converting
        /// it to UTC.
        /// </summary>
        [JsonProperty(PropertyName = "datetime")]
        public DateTimeOffset DateTime { get; set; }

        [JsonProperty(PropertyName = "logicaldeviceid")]
        public Guid LogicalDeviceId { get; set; }

        [JsonProperty(PropertyName = "deviceid")]
        public string DeviceId { get; set; }

        /// <summary>
        /// Held as a plain int, so the JSON carries the number.
        /// </summary>
        [JsonProperty(PropertyName = "towoperatorstatusid")]
        public int TowOperatorStatusId { get; set; }

        [JsonProperty(PropertyName = "servicesids")]
        public Guid[] ServicesIds { get; set; }
        
        [JsonProperty( PropertyName = "physicaldevicepersonlinkid" )]
        public Guid PhysicalDevicePersonLinkId { get; set; }

        [JsonProperty(PropertyName = "personid")]
        public Guid PersonId { get; set; }

        /// <summary>
        /// The nullable values below serialize as null when unset, while the non-nullable Guids
        /// serialize as Guid.Empty.
        /// </summary>
        [JsonProperty(PropertyName = "activenodeid")]
        public Guid? ActiveNodeId { get; set; }

        /// <summary>
        /// This key and serviceVehicleTypeId are camelCase while the others are all lowercase, and
        /// serialized output keeps that casing.
        /// </summary>
        [JsonProperty( PropertyName = "dispatchId" )]
        public Guid? DispatchId { get; set; }
    
        [JsonProperty( PropertyName = "serviceVehicleTypeId" )]
        public int? ServiceVehicleTypeId { get; set; }
    
        [JsonProperty( PropertyName = "dispatchpreferences" )]
        public DispatchPreference[] DispatchPreferences { get; set; }
    
        [JsonProperty( PropertyName = "delegatefullname" )]
        public string DelegateFullName { get; set; }
    
        [JsonProperty( PropertyName = "delegatemobilenumber" )]
        public string DelegateMobileNumber { get; set; }
    
        [JsonProperty( PropertyName = "delegatenodehierarchy" )]
        public string DelegateNodeHierarchy { get; set; }
    
        [JsonProperty( PropertyName = "delegatenodedescription" )]
        public string DelegateNodeDescription { get; set; }
    
        [JsonProperty( PropertyName = "servicevehicledescription" )]
        public string ServiceVehicleDescription { get; set; }
    
        [JsonProperty( PropertyName = "servicevehiclelicenseplatenumber" )]
        public string ServiceVehicleLicensePlateNumber { get; set; }
    }
}
