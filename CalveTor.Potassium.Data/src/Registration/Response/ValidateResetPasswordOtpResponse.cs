/*
 * Reports separately whether the code was valid and whether the password was then reset.
 */
namespace CalveTor.Potassium.Data.Registration.Response
{
    public sealed class ValidateResetPasswordOtpResponse : MobileAppplicationResponse
    {
        public bool IsValidOtp { get; set; }

        public bool HasPasswordReset { get; set; }
    }
}
