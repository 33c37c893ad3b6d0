/*
 * Plain person details and the base of CustomerInformation; every field is an unvalidated string.
 */
namespace CalveTor.Neon.Common.Messages.Dtos
{
    public class PersonInformation
    {
        public string Firstname { get; set; }
        public string Surname { get; set; }
        public string ContactNumber { get; set; }
        public string IdNumber { get; set; }
    }
}
