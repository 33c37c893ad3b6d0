/*
 * Carries the mobile number, one-time code and password for creating a user, on top of the device
 * and app fields that the base constructor sets.
 */
namespace CalveTor.Potassium.Data.Registration.Request
{
    public sealed class CreateUserRequest : MobileAppplicationRequest
    {
        public string MobileNumber { get; set; }

        public string Otp { get; set; }

        public string Password { get; set; }

        public CreateUserRequest(string deviceId, MobileApplicationEnum mobileApplicationEnum, string mobileNumber, string otp, string password)
            : base(deviceId, mobileApplicationEnum)
        {
            MobileNumber = mobileNumber;
            Otp = otp;
            Password = password;
        }

        /// <summary>
        /// Leaves the three strings null. CorrelationId is still generated by the implicit base()
        /// call.
        /// </summary>
        public CreateUserRequest()
        {
        }
    }
}
