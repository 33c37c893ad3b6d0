/*
 * Reports whether the code matched and, in Person, gives the associated person details.
 */
namespace CalveTor.Potassium.Data.Registration.Response
{
    public sealed class ValidateOtpResponse : MobileAppplicationResponse
    {
        public bool IsValidOtp { get; set; }

        public MobileApplicationPersonDto Person { get; set; }
    }
}
