// Stand-in for Xamarin.Auth.Authenticator, OAuth2Authenticator and their event arguments, of the
// Xamarin.Auth package. GetUI gives the intent that opens the sign-in page (the authorize address
// for the authorization-code flow) in a browser; no browser is here to hand the result back, so
// Completed and Error are not raised. RequestAccessTokenAsync posts the given form
// to the token address and returns the reply's values (JSON or form-encoded).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Xamarin.Utilities;

namespace Xamarin.Auth
{
    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account)
        {
            Account = account;
        }

        public Account Account { get; }

        public bool IsAuthenticated => Account != null;
    }

    public class AuthenticatorErrorEventArgs : EventArgs
    {
        public AuthenticatorErrorEventArgs(string message, Exception exception = null)
        {
            Message = message;
            Exception = exception;
        }

        public string Message { get; }

        public Exception Exception { get; }
    }

    public abstract class Authenticator
    {
        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        public abstract Intent GetUI(Context context);
    }

    public class OAuth2Authenticator : Authenticator
    {
        static readonly HttpClient s_http = new HttpClient();

        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
            Scope = scope;
            AuthorizeUrl = authorizeUrl;
            RedirectUrl = redirectUrl;
            AccessTokenUrl = accessTokenUrl;
        }

        public string ClientId { get; }

        public string ClientSecret { get; }

        public string Scope { get; }

        public Uri AuthorizeUrl { get; }

        public Uri RedirectUrl { get; }

        public Uri AccessTokenUrl { get; }

        public override Intent GetUI(Context context)
        {
            string query = string.Join("&", new Dictionary<string, string>
            {
                ["client_id"] = ClientId,
                ["redirect_uri"] = RedirectUrl.AbsoluteUri,
                ["response_type"] = AccessTokenUrl == null ? "token" : "code",
                ["scope"] = Scope,
                ["state"] = Guid.NewGuid().ToString("N"),
            }.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
            return new Intent(Intent.ActionView, Android.Net.Uri.Parse(AuthorizeUrl.AbsoluteUri + (AuthorizeUrl.Query.Length > 0 ? "&" : "?") + query));
        }

        /// <summary>Posts the values as a form to the token address; an "error" in the reply is thrown.</summary>
        public virtual async Task<IDictionary<string, string>> RequestAccessTokenAsync(IDictionary<string, string> queryValues)
        {
            using (var content = new FormUrlEncodedContent(queryValues))
            using (HttpResponseMessage response = await s_http.PostAsync(AccessTokenUrl, content).ConfigureAwait(false))
            {
                string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                IDictionary<string, string> data = text.Contains("{") ? WebEx.JsonDecode(text) : WebEx.FormDecode(text);
                if (data.TryGetValue("error", out string error))
                    throw new InvalidOperationException("Error authenticating: " + error);
                return data;
            }
        }
    }
}
