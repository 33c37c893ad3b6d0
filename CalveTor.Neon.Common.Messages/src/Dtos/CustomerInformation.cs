/*
 * Person details extended with a policy number for a customer.
 */
namespace CalveTor.Neon.Common.Messages.Dtos
{
    public class CustomerInformation : PersonInformation
    {
        public string PolicyNumber { get; set; }
    }
}
