/*
 * Reports through Deactivated whether the device-person link was turned off.
 */
namespace CalveTor.Potassium.Data.Registration.Response
{
    public sealed class DeactivatePhysicalDevicePersonLinkResponse : MobileAppplicationResponse
    {
        public bool Deactivated { get; set; }
    }
}
