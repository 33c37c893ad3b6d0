/*
 * User contract for registration, OTP submission, policy updates, login and local user storage.
 * Network-style operations return Task<Response>, ForceAutoLogin returns a plain Task, and user
 * lookup, update and clearing are synchronous. UpdatePolicyInformation assumes isRegistration is
 * false unless the caller says otherwise.
 */
using System;
using System.Threading.Tasks;
using Syretia.Cerium.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data;

namespace Syretia.Cerium.Contracts
{
    public interface IUserManagementService
    {
        void ShowReleaseNotes();
        bool HasUser();
        Task<Response> RegistrationUser(string firstname, string surname, string mobileNumber, string identificationNumber);
        Task<Response> SubmitOtp(Guid profileId, string otp);
        Task<Response> UpdatePolicyInformation(bool isRegistration = false);
        Task<Response> SendRequestPolicyPdf();
        User GetUser();
        Task ForceAutoLogin(Guid userId);
        void AddDebugUser(AppEnvironment environment);
        void ClearUser();
        Task<Response> LogRegisteredUserIn();
        void UpdateUser(User user);
    }
}
