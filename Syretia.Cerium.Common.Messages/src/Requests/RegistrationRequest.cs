/*
 * Carries a new person's names, mobile and identification numbers; with no explicit constructor,
 * CorrelationId stays Guid.Empty until assigned.
 */
namespace Syretia.Cerium.Common.Messages.Requests
{
    public sealed class RegistrationRequest : CeriumRequest
    {
        public string Firstname { get; set; }
        public string Surname { get; set; }
        public string MobileNumber { get; set; }
        public string IdentificationNumber { get; set; }
    }
}
