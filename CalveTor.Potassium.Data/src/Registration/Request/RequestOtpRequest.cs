/*
 * Asks for a one-time code for MobileNumber. The derived constructors add only that one field to
 * the base request.
 */
namespace CalveTor.Potassium.Data.Registration.Request
{
    public sealed class RequestOtpRequest : MobileAppplicationRequest
    {
        public string MobileNumber { get; set; }

        public RequestOtpRequest(string deviceId, MobileApplicationEnum mobileApplicationEnum, string mobileNumber)
            : base(deviceId, mobileApplicationEnum)
        {
            MobileNumber = mobileNumber;
        }

        public RequestOtpRequest()
        {
        }
    }
}
