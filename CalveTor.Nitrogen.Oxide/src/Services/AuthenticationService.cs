/*
 * Implements IAuthenticationService by forwarding every member directly to a platform-specific
 * IAuthenticationPlatformService. Tokens, claims, login, logout and account cleanup therefore all
 * live in that platform implementation. The platform service is fetched once in the constructor
 * from the Xamarin.Forms DependencyService and kept for the life of this object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Oxide;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Oxide.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        private readonly IAuthenticationPlatformService _platformService;

        public AuthenticationService()
        {
            // GlobalInstance makes every AuthenticationService share one platform object, so state
            // such as the current tokens is common to all of them.
            _platformService = DependencyService.Get<IAuthenticationPlatformService>(DependencyFetchTarget.GlobalInstance);
        }

        public ICollection<IClaim> GetClaims()
        {
            return _platformService.GetClaims();
        }

        public string AccessToken => _platformService.AccessToken;


        public string IdentityToken => _platformService.IdentityToken;

        public string Username => _platformService.Username;

        public void LogOut()
        {
            _platformService.LogOut();
        }

        public Task RefreshTokenAsync()
        {
            return _platformService.RefreshTokenAsync();
        }

        public Task<ILoginResponse> Login(string username, string password)
        {
            return _platformService.Login(username, password);
        }

        public void UserAuthenticated()
        {
            _platformService.UserAuthenticated();
        }

        public void UserNotAuthenticated()
        {
            _platformService.UserNotAuthenticated();
        }

        public void SaveUserCreditials(string username, string password)
        {
            _platformService.SaveUserCreditials(username,password);
        }

        public Task<ILoginResponse> LoginForCreditialSavedUser(string username)
        {
            return _platformService.LoginForCreditialSavedUser(username);
        }

        /// <summary>
        /// A null expiryDate, the value Oxide's timers pass, goes through unchanged, and the
        /// platform service decides what it means.
        /// </summary>
        public void DeleteExpiredAccounts(System.DateTime? expiryDate = null)
        {
            _platformService.DeleteExpiredAccounts(expiryDate);
        }
    }
}
