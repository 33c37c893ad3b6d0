/*
 * Pairs a mobile number with the code received for it. The same pair, plus a password, also
 * appears in CreateUserRequest.
 */
namespace CalveTor.Potassium.Data.Registration.Request
{
    public sealed class ValidateOtpRequest : MobileAppplicationRequest
    {
        public string MobileNumber { get; set; }

        public string Otp { get; set; }

        public ValidateOtpRequest(string deviceId, MobileApplicationEnum mobileApplicationEnum, string mobileNumber, string otp)
            : base(deviceId, mobileApplicationEnum)
        {
            MobileNumber = mobileNumber;
            Otp = otp;
        }

        public ValidateOtpRequest()
        {
        }
    }
}
