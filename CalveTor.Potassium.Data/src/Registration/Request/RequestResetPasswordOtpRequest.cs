/*
 * Asks for a password-reset one-time code for an existing person, identified by PersonId rather
 * than by a mobile number as in RequestOtpRequest.
 */
using System;

namespace CalveTor.Potassium.Data.Registration.Request
{
    public sealed class RequestResetPasswordOtpRequest : MobileAppplicationRequest
    {
        public Guid PersonId { get; set; }

        public RequestResetPasswordOtpRequest(string deviceId, MobileApplicationEnum mobileApplicationEnum, Guid personId)
            : base(deviceId, mobileApplicationEnum)
        {
            PersonId = personId;
        }

        public RequestResetPasswordOtpRequest()
        {
        }
    }
}
