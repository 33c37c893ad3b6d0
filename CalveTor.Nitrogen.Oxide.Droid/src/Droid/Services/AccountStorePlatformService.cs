/*
 * Implements the platform authentication service on top of the account store. Token and user
 * properties are read from the logged-in account, logout and expiry clear the active account, and
 * a refresh swaps in new tokens. Password logins go through OxideInvisible, which stores the
 * resulting account as active, and the outcome is then broadcast as an authenticated or
 * not-authenticated message. A saved password lets a user log in again by username alone.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Oxide.Contracts.Dtos;
using CalveTor.Nitrogen.Oxide.Contracts.Messages;
using CalveTor.Nitrogen.Oxide.Droid.Contracts;
using Xamarin.Auth;
using Messaging = CalveTor.Nitrogen.Common.Helpers.Messaging;

namespace CalveTor.Nitrogen.Oxide.Droid.Services
{
    public sealed class AccountStorePlatformService : IAuthenticationPlatformService
    {
        private readonly IAccountStoreService _accountStoreService;

        /// <summary>
        /// Each of these returns null while no account is logged in, because every step is
        /// null-conditional.
        /// </summary>
        public string AccessToken => _accountStoreService?.LoggedInAccount?.AccessToken;
        public string IdentityToken => _accountStoreService?.LoggedInAccount?.IdToken;
        public string Username => _accountStoreService?.LoggedInAccount?.Username;

        public AccountStorePlatformService()
        {
            _accountStoreService = Common.Data.Container.Container.Current.Resolve<IAccountStoreService>(); 
        }

        public ICollection<IClaim> GetClaims()
        {
            // With no logged-in account an empty list is returned, so callers never get null.
            return _accountStoreService?.LoggedInAccount?.Claims ?? new List<IClaim>();
        }

        public void LogOut()
        {
            _accountStoreService.SetAllAccountsToInActive();
        }

        public async Task RefreshTokenAsync()
        {
            try
            {
                var settings = _accountStoreService.Settings;
                var refreshToken = _accountStoreService.GetLoggedInStoreAccountRefreshToken();

                // Without a stored refresh token there is nothing to exchange, so the method
                // returns without doing anything.
                if (string.IsNullOrEmpty(refreshToken))
                {
                    return;
                }

                var authenticator = new OpenIdAuthenticator(settings.ClientId,
                                                            settings.ClientSecret,
                                                            settings.Scope,
                                                            settings.AuthorizeUri,
                                                            settings.RedirectUri,
                                                            settings.TokenUri);

                var refreshTokenResponse = await authenticator.RequestRefreshTokenAsync(refreshToken)
                                                              .ConfigureAwait(false);

                // Both new tokens replace those on the logged-in account and are saved to the
                // store.
                _accountStoreService.SetTokensOnLoggedInAccount(refreshTokenResponse["access_token"], refreshTokenResponse["refresh_token"]);
            }
            catch (System.Exception ex)
            {
                // Any failure, including a failed token request, is logged and not rethrown, so
                // the returned task does not show whether the refresh worked.
                Common.Diagnostic.Logger.LogException(ex);
            }
        }

        public async Task<ILoginResponse> Login(string username, string password)
        {
            // The public login always passes false, so the password is never added to the new
            // account record.
            return await Login(username, password, false)
                .ConfigureAwait(false);
        }

        private async Task<ILoginResponse> Login(string username, string password, bool savePassword)
        {
            var response = await OxideInvisible.Login(username, password, savePassword)
                              .ConfigureAwait(false);

            HandleInvisibleResponse(response);

            return response;
        }

        private void HandleInvisibleResponse(ILoginResponse response)
        {
            // Exactly one message is sent for each response; an attached exception is logged as a
            // warning before the failure message.
            if(response.LoggedInSuccessfully)
            {
                UserAuthenticated();
                return;
            }

            if (response.Exception != null)
            {
                Common.Diagnostic.Logger.LogWarning($"Exception on Oxide Login with ErrorMessge : [ {response.FailedUiMessage } ]", response.Exception);
            }

            UserNotAuthenticated();
        }

        public void SaveUserCreditials(string username, string password)
        {
            _accountStoreService.SaveCredentials(username,password);
        }

        public Task<ILoginResponse> LoginForCreditialSavedUser(string username)
        {
            var password = _accountStoreService.RetrievePassword(username);
            // A missing or blank password is reported by throwing, not by a failed response; a
            // found one is passed on with savePassword true so the new record keeps it.
            if (string.IsNullOrWhiteSpace(password))
            {
                throw new Exception($"No password saved for {username} in StoreAccount");
            }

            return Login(username,password, true);
        }

        public void DeleteExpiredAccounts(DateTime? expiryDate = null)
        {
            // With no date given the cut-off is the current local time, so an account whose
            // ExpiryTime is an hour ago is deactivated.
            expiryDate = expiryDate ?? DateTime.Now;

            if (_accountStoreService.LoggedInAccount != null)
            {
                var accountExpiryTime = _accountStoreService.LoggedInAccount.ExpiryTime;
                if (accountExpiryTime < expiryDate)
                {
                    // This clears the active flag on every stored account, not only the logged-in
                    // one, and leaves no account logged in.
                    _accountStoreService.SetAllAccountsToInActive();
                }
            }
        }

        public void UserAuthenticated()
        {
            Messaging.Send<OxideUserAuthenticatedEvent>(new OxideUserAuthenticatedEvent());
        }

        public void UserNotAuthenticated()
        {
            Messaging.Send<OxideUserNotAuthenticatedEvent>(new OxideUserNotAuthenticatedEvent());
        }
    }
}
