/*
 * Implements IRegistrationClient on ClientBase. Each method posts its request to a fixed route
 * under "registration/" and returns ClientBase's task unchanged. No method passes an access token,
 * so none of these requests carry an Authorization header. A non-success status surfaces as the
 * Exception from ClientBase.Post when the caller awaits the task.
 */
using System.Threading.Tasks;
using CalveTor.Potassium.Data.Registration.Request;
using CalveTor.Potassium.Data.Registration.Response;
using CalveTor.Potassium.Services.Contracts;

namespace CalveTor.Potassium.Services
{
    public class RegistrationClient : ClientBase, IRegistrationClient
    {
        public RegistrationClient(string baseApiUrl) : base(baseApiUrl)
        {
        }

        public Task<RequestOtpResponse> RequestOtp(RequestOtpRequest request)
        {
            // The task is returned without awaiting, so nothing here runs after the reply arrives.
            return Post<RequestOtpResponse>(request, "registration/requestOtp");
        }

        public Task<ValidateOtpResponse> ValidateOtp(ValidateOtpRequest request)
        {
            return Post<ValidateOtpResponse>(request, "registration/validateOtp");
        }

        public Task<CreateUserResponse> CreateUser(CreateUserRequest request)
        {
            return Post<CreateUserResponse>(request, "registration/createUser");
        }

        public Task<RequestResetPasswordOtpResponse> RequestResetPasswordOtp(RequestResetPasswordOtpRequest request)
        {
            // This and ValidateResetPasswordOtp are separate routes, each posted independently.
            return Post<RequestResetPasswordOtpResponse>(request, "registration/requestResetPasswordOtp");
        }

        public Task<ValidateResetPasswordOtpResponse> ValidateResetPasswordOtp(ValidateResetPasswordOtpRequest request)
        {
            return Post<ValidateResetPasswordOtpResponse>(request, "registration/validateResetPasswordOtp");
        }

        public Task<DeactivatePhysicalDevicePersonLinkResponse> DeactivatePhysicalDevicePersonLink(DeactivatePhysicalDevicePersonLinkRequest request)
        {
            // Like every call in this class, this goes out without a token, relying only on what
            // the request object carries.
            return Post<DeactivatePhysicalDevicePersonLinkResponse>(request, "registration/deactivatePhysicalDevicePersonLink");
        }

        public Task<CanGoOnDutyResponse> CanGoOnDuty(CanGoOnDutyRequest request)
        {
            return Post<CanGoOnDutyResponse>(request, "registration/canGoOnDuty");
        }

        public Task<GetAppDisplayInfoResponse> GetAppDisplayInfo(GetAppDisplayInfoRequest request)
        {
            return Post<GetAppDisplayInfoResponse>(request, "registration/getAppDisplayInfo");
        }
    }
}
