/*
 * Logs a user in by username and password without showing a login screen, handing the OAuth2
 * settings to the Oxygen portable authenticator. The token response is decoded and checked for an
 * error or a missing access token. On success it becomes a Xamarin.Auth account that is stored as
 * the active account.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Oxide.Contracts.Dtos;
using CalveTor.Nitrogen.Oxide.Droid.Contracts;

namespace CalveTor.Nitrogen.Oxide
{
    internal static class OxideInvisible
    {
        internal static async Task<LoginResponse> Login(string username, string password, bool savePassword)
        {
            var settings = Common.Data.Container.Container.Current.Resolve<OAuth2Settings>();

            var data = new Oxygen.Client.Portable.OxygenAuthenticationData
            {
                Username = username,
                Password = password,
                AuthenticationUri = settings.AuthorizeUri,
                ClientId = settings.ClientId,
                ClientSecret = settings.ClientSecret,
                AccessTokenUri = settings.TokenUri,
                RedirectUri = settings.RedirectUri,
                Scope = settings.Scope
            };

            var authenticationResponse = await Oxygen.Client.Portable.OxygenAuthenticator.PerformLogin(data)
                .ConfigureAwait(false);

            if (!authenticationResponse.Authenticated)
            {
                // An unauthenticated result passes the authenticator's own message and exception
                // through to the caller.
                return new LoginResponse {LoggedInSuccessfully = false, FailedUiMessage = authenticationResponse.ErrorMessage , Exception = authenticationResponse.Exception};
            }


            // A body containing "{" is decoded as JSON, and anything else as form-encoded
            // key-value pairs.
            IDictionary<string, string> results = authenticationResponse.AuthenticationData.Contains("{")
                ? Xamarin.Utilities.WebEx.JsonDecode(authenticationResponse.AuthenticationData)
                : Xamarin.Utilities.WebEx.FormDecode(authenticationResponse.AuthenticationData);

          

            if (results.ContainsKey("error"))
            {
                Common.Diagnostic.Logger.LogError("Error authenticating: " + results["error"]);
                // An error key gives the user a generic message, while the actual error only goes
                // to the log.
                return new LoginResponse { LoggedInSuccessfully = false, FailedUiMessage = "Error authenticating please contact your system administrator" };
            }

            // An access token is required only when a token endpoint is configured.
            if (settings.TokenUri != null && !results.ContainsKey("access_token"))
            {
                Common.Diagnostic.Logger.LogError("Error authenticating: Expected access_token in access token " +
                                           "response, but did not receive one.");
                return new LoginResponse {LoggedInSuccessfully = false, FailedUiMessage = "Error authenticating please contact your system administrator"};
            }

            var account = new Xamarin.Auth.Account(username, results);
            if (savePassword)
            {
                // The password is kept on the record only when asked, which is what later lets a
                // login by username find it.
                account.Properties.Add("password",password);
            }

            Common.Data.Container.Container.Current.Resolve<IAccountStoreService>()
                .SetActiveUserAccount(account);

            return new LoginResponse {LoggedInSuccessfully = true};
        }
    }
}
