/*
 * Holds the fixed display strings for the service, vehicle and address selection prompts, exposed
 * as static read-only fields.
 */
namespace Syretia.Samarium.Resourcing {
    using Xamarin.Forms;

    public class Constants {
        /// <summary>
        /// Main text and subtext form a pair for the actionable services entry.
        /// </summary>
        public static readonly string ActionableServicesMainText = "Request a service";
        public static readonly string ActionableServicesSubtext = "Enabled services";

        public static readonly string ServiceSelectionSubtext = "Select a service";

        public static readonly string VehicleSelectionSubtext = "Select a vehicle";

        public static readonly string AddressSelectionSubtext = "Select an address";
            
    }
}
