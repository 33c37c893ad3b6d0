using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace CalveTor.Nitrogen.Oxide.Droid
{
    /// <summary>
    /// The OAuth2 authenticator of the identity service: the browser sign-in, and new tokens for a
    /// refresh token.
    /// </summary>
    public class OpenIdAuthenticator : OAuth2Authenticator
    {
        public OpenIdAuthenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl)
            : base(clientId, clientSecret, scope, authorizeUrl, redirectUrl, accessTokenUrl)
        {
        }

        /// <summary>
        /// Asks the token endpoint for new tokens with the refresh token; the reply's values come
        /// back, among them access_token and refresh_token.
        /// </summary>
        public Task<IDictionary<string, string>> RequestRefreshTokenAsync(string refreshToken)
        {
            var queryValues = new Dictionary<string, string>
            {
                {"grant_type", "refresh_token"},
                {"refresh_token", refreshToken},
                {"client_id", ClientId},
            };

            if (!string.IsNullOrEmpty(ClientSecret))
            {
                queryValues.Add("client_secret", ClientSecret);
            }

            return RequestAccessTokenAsync(queryValues);
        }
    }
}
