/*
 * Declares login, logout, token refresh and claim lookup for the current user. Both login methods
 * return an ILoginResponse asynchronously, and DeleteExpiredAccounts takes an optional cutoff that
 * defaults to null.
 */
namespace CalveTor.Nitrogen.Common.Data.Oxide
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IAuthenticationPlatformService
    {
        ICollection<IClaim> GetClaims();

        string AccessToken { get; }

        string IdentityToken { get; }

        string Username { get; }

        void LogOut();

        Task RefreshTokenAsync();

        Task<ILoginResponse> Login(string username, string password);

        void UserAuthenticated();

        void UserNotAuthenticated();

        void SaveUserCreditials(string username, string password);

        Task<ILoginResponse> LoginForCreditialSavedUser(string username);

        void DeleteExpiredAccounts(DateTime? expiryDate = null);


    }
}
