/*
 * Holds the policy holder's name parts, identification number and mobile number as plain strings;
 * no format is checked here.
 */
namespace Syretia.Cerium.Common.Messages.Dtos
{
    public sealed class PolicyHolderDto
    {
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string Initials { get; set; }
        public string LastName { get; set; }
        public string IdentificationNumber { get; set; }
        public string MobileNumber { get; set; }
    }
}
