/*
 * Contract for registration and account calls that take no access token. They cover requesting and
 * validating an OTP, creating a user, the two password-reset OTP steps, deactivating a physical
 * device to person link, an on-duty check and app display info. RegistrationClient implements it.
 */
using System.Threading.Tasks;
using CalveTor.Potassium.Data.Registration.Request;
using CalveTor.Potassium.Data.Registration.Response;

namespace CalveTor.Potassium.Services.Contracts
{
    public interface IRegistrationClient
    {
        Task<RequestOtpResponse> RequestOtp(RequestOtpRequest request);
        Task<ValidateOtpResponse> ValidateOtp(ValidateOtpRequest request);
        Task<CreateUserResponse> CreateUser(CreateUserRequest request);
        Task<RequestResetPasswordOtpResponse> RequestResetPasswordOtp(RequestResetPasswordOtpRequest request);
        Task<ValidateResetPasswordOtpResponse> ValidateResetPasswordOtp(ValidateResetPasswordOtpRequest request);
        Task<DeactivatePhysicalDevicePersonLinkResponse> DeactivatePhysicalDevicePersonLink(DeactivatePhysicalDevicePersonLinkRequest request);
        Task<CanGoOnDutyResponse> CanGoOnDuty(CanGoOnDutyRequest request);
        Task<GetAppDisplayInfoResponse> GetAppDisplayInfo(GetAppDisplayInfoRequest request);
    }
}
