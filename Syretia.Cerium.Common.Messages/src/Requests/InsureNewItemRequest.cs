/*
 * Carries a request to insure a new item: the person's details, policy number, item description
 * and value, photos, serial number, accessories and evaluation date. The constructor sets only the
 * device, platform and profile fields, so every item field must be assigned afterwards.
 */
using System;

namespace Syretia.Cerium.Common.Messages.Requests
{
    public sealed class InsureNewItemRequest : CeriumRequest
    {
        public string Firstname { get; set; }
        public string Surname { get; set; }
        public string MobileNumber { get; set; }
        public string IdentificationNumber { get; set; }
        public string PolicyNumber { get; set; }
        public string ItemDescription { get; set; }
        /// <summary>
        /// ItemValue is a string, so no numeric format is enforced here.
        /// </summary>
        public string ItemValue { get; set; }
        public string PhotoItemToInsure { get; set; }
        public string PhotoPurchaseInvoice { get; set; }
        public string SerialNumber { get; set; }
        public string AdditionalAccessories { get; set; }
        /// <summary>
        /// Not nullable; left unset it holds DateTime.MinValue.
        /// </summary>
        public DateTime DateOfEvaluation { get; set; }
        public System.Guid CeriumProfileId { get; set; }

        public InsureNewItemRequest(string platformDeviceId,
            Guid logicalDeviceId,
            Guid ceriumProfileId,
            string productPlatformId) :
            base(platformDeviceId, logicalDeviceId, productPlatformId)
        {
            CeriumProfileId = ceriumProfileId;
        }

        public InsureNewItemRequest()
        {
        }
    }
}
