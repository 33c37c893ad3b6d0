/*
 * Sends the reset code and the new password together for PersonId, so checking the code and
 * setting the password travel in one request rather than two.
 */
using System;

namespace CalveTor.Potassium.Data.Registration.Request
{
    public sealed class ValidateResetPasswordOtpRequest : MobileAppplicationRequest
    {
        public Guid PersonId { get; set; }

        public string Otp { get; set; }

        public string Password { get; set; }

        public ValidateResetPasswordOtpRequest(string deviceId, MobileApplicationEnum mobileApplicationEnum, Guid personId, string otp, string password)
            : base(deviceId, mobileApplicationEnum)
        {
            PersonId = personId;
            Otp = otp;
            Password = password;
        }

        public ValidateResetPasswordOtpRequest()
        {
        }
    }
}
