/*
 * Signs a user in to an OpenID Connect provider by driving its HTML login page with a single
 * HttpClient that follows redirects by hand. PerformLogin builds the authorize URL with
 * GetStartUri and follows the GET redirects. It then pulls an embedded JSON model out of the page
 * with GetModel to find the anti-forgery field, posts the credentials, and classifies the URI
 * where the redirects end with GetResponseState. For an authorization code it exchanges the code
 * at the token endpoint; for an implicit result it returns the URI fragment. Apart from a null
 * argument, failures are reported in the response object rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace CalveTor.Oxygen.Client.Portable
{
    public sealed class OxygenAuthenticator
    {
        /// <summary>
        /// Only a null argument throws. Any exception raised later is caught and returned with
        /// Authenticated false, ErrorMessage set and Exception holding the cause. On success
        /// AuthenticationData holds either the token endpoint's response body or the raw URI
        /// fragment.
        /// </summary>
        public static async Task<OxygenAuthenticationResponse> PerformLogin(OxygenAuthenticationData authenticationData)
        {
            if (authenticationData == null)
            {
                throw new ArgumentNullException(nameof(authenticationData));
            }

            OxygenAuthenticationResponse authenticationResponse = new OxygenAuthenticationResponse
            {
                Authenticated = false,
            };

            try
            {
                // Automatic redirects are off so MakeGetRequest and MakePostRequest follow
                // Location headers themselves. Each returned response's RequestMessage.RequestUri
                // is then the last hop, and later steps read it to find the login form URL and the
                // code or token.
                using (var handler = new HttpClientHandler { AllowAutoRedirect = false })
                using (var client = new HttpClient(handler))
                {
                    Uri startUrl = GetStartUri(authenticationData);

                    // get OIDC page
                    var responseMessage = await MakeGetRequest(client, startUrl).ConfigureAwait(false);

                    // get antiForgery
                    var stringResult = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // The login page must embed a modelJson block; without it there is no
                    // anti-forgery data and the attempt fails.
                    JObject model = GetModel(stringResult);
                    if (model == null)
                    {
                        throw new Exception("model not found for login");
                    }

                    // A missing path yields a null token, which casts to a null string and is
                    // rejected by the check below.
                    string value = (string)model.SelectToken("antiForgery.value");
                    string name = (string)model.SelectToken("antiForgery.name");

                    if (string.IsNullOrWhiteSpace(value) || string.IsNullOrWhiteSpace(name))
                    {
                        throw new Exception("model does not contain antiForgery information");
                    }

                    // post username, password, and antiForgery from above
                    var pairs = new List<KeyValuePair<string, string>>();
                    pairs.Add(new KeyValuePair<string, string>("username", authenticationData.Username));
                    pairs.Add(new KeyValuePair<string, string>("password", authenticationData.Password));
                    // The field name comes from the model, so the form key matches whatever name
                    // the server issued with the value.
                    pairs.Add(new KeyValuePair<string, string>(name, value));
                    HttpContent postContent = new FormUrlEncodedContent(pairs);
                    // Posts back to the URI the GET chain ended on, which is the page that served
                    // the login form.
                    responseMessage = await MakePostRequest(client, responseMessage.RequestMessage.RequestUri, postContent).ConfigureAwait(false);

                    // check for error
                    stringResult = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // A model in the post result means the login page came back again. A non-empty
                    // errorMessage is stored before throwing, so the catch block keeps it instead
                    // of the generic text.
                    model = GetModel(stringResult);
                    if (model != null)
                    {
                        string errorMessage = GetErrorMessageFromModel(model);
                        if (!string.IsNullOrWhiteSpace(errorMessage))
                        {
                            authenticationResponse.ErrorMessage = errorMessage;
                            throw new Exception("Invalid login");
                        }
                    }

                    // After the post's redirects, this URI is normally the redirect URI, and its
                    // query or fragment decides which branch runs.
                    ResponseState responseState = GetResponseState(responseMessage.RequestMessage.RequestUri);
                    if (responseState == ResponseState.AuthorizationCode)
                    {
                        // put together data to make a request to the access token url
                        // { "grant_type", "authorization_code" }
                        // { "code", [code value] }
                        // { "redirect_uri", redirectUri }
                        // { "client_id", clientId }
                        // { "client_secret", clientSecret } when set
                        string[] pairParts = responseMessage.RequestMessage.RequestUri.Query.Split(new char[] { '?', '&' }, StringSplitOptions.RemoveEmptyEntries);
                        string code = null;
                        foreach (var pairPart in pairParts)
                        {
                            // Splitting "code=abc" on "=" gives ["code", "abc"].
                            string[] keyValueArray = pairPart.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                            if (keyValueArray[0] == "code")
                            {
                                code = keyValueArray[1];
                                break;
                            }
                        }

                        pairs = new List<KeyValuePair<string, string>>();
                        pairs.Add(new KeyValuePair<string, string>("grant_type", "authorization_code"));
                        pairs.Add(new KeyValuePair<string, string>("code", code));
                        // Uses AbsoluteUri, as GetStartUri does, so this redirect_uri is the same
                        // string sent in the authorize request.
                        pairs.Add(new KeyValuePair<string, string>("redirect_uri", authenticationData.RedirectUri.AbsoluteUri));
                        pairs.Add(new KeyValuePair<string, string>("client_id", authenticationData.ClientId));
                        // The secret is sent only when configured.
                        if (!string.IsNullOrWhiteSpace(authenticationData.ClientSecret))
                        {
                            pairs.Add(new KeyValuePair<string, string>("client_secret", authenticationData.ClientSecret));
                        }
                        
                        // get final token data
                        postContent = new FormUrlEncodedContent(pairs);
                        responseMessage = await MakePostRequest(client, authenticationData.AccessTokenUri, postContent).ConfigureAwait(false);
                        stringResult = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                        // Authenticated is set from the token response body only when its status
                        // code is a success.
                        if (!responseMessage.IsSuccessStatusCode)
                        {
                            throw new Exception("Unable to get access token");
                        }

                        authenticationResponse.Authenticated = true;
                        authenticationResponse.AuthenticationData = stringResult;
                    }
                    else if (responseState == ResponseState.IdToken)
                    {
                        // token contained in fragment
                        authenticationResponse.Authenticated = true;
                        // Fragment includes its leading '#' and is returned unparsed for the
                        // caller to read.
                        authenticationResponse.AuthenticationData = responseMessage.RequestMessage.RequestUri.Fragment;
                    }
                    else
                    {
                        // Reached when the final URI carries neither a code nor a token, for
                        // example when the chain stopped on some other page.
                        throw new Exception("Unable to login");
                    }
                }
            }
            catch (Exception e)
            {
                // Keeps a message already taken from the login page's model and only otherwise
                // supplies the generic one.
                if (string.IsNullOrWhiteSpace(authenticationResponse.ErrorMessage))
                {
                    authenticationResponse.ErrorMessage = "An error occurred while authenticating user";
                }

                authenticationResponse.Exception = e;
            }

            return authenticationResponse;
        }

        /// <summary>
        /// Result of GetResponseState; NotAuthenticated is its default when no known key is found.
        /// </summary>
        enum ResponseState
        {
            NotAuthenticated = 0,
            AuthorizationCode = 1,
            IdToken = 2,
        }

        /// <summary>
        /// Chooses the implicit flow, which asks for an id_token and access token, when no token
        /// endpoint is set, and the code flow otherwise. AuthenticationUri, RedirectUri, ClientId
        /// and Scope must be non-null, since AbsoluteUri and Uri.EscapeDataString are called on
        /// them. Any exception here surfaces inside PerformLogin's try block as a failed response.
        /// </summary>
        private static Uri GetStartUri(OxygenAuthenticationData authenticationData)
        {
            string responseType;
            if (authenticationData.AccessTokenUri == null)
            {
                // Implicit Flow
                responseType = "id_token token";
            }
            else
            {
                // Authorization Code Flow
                responseType = "code";
            }

            // Each read of RandomState produces a new string, so state and nonce differ.
            string state = RandomState;
            string nonce = RandomState;

            var url = new Uri(
                $"{authenticationData.AuthenticationUri.AbsoluteUri}" +
                $"?client_id={Uri.EscapeDataString(authenticationData.ClientId)}" +
                $"&redirect_uri={Uri.EscapeDataString(authenticationData.RedirectUri.AbsoluteUri)}" +
                $"&response_type={responseType}" +
                $"&scope={Uri.EscapeDataString(authenticationData.Scope)}" +
                $"&state={Uri.EscapeDataString(state)}" +
                $"&nonce={Uri.EscapeDataString(nonce)}" +
                $"&access_type=offline" +
                $"&approval_prompt=force");

            return url;
        }

        /// <summary>
        /// One generator shared by every call to RandomState.
        /// </summary>
        static RandomNumberGenerator random = RandomNumberGenerator.Create();

        /// <summary>
        /// Builds 16 lowercase letters from cryptographic random bytes. Bytes 234 to 255 are drawn
        /// again because 234 = 9 × 26, so each letter maps from exactly nine byte values and none
        /// is favoured. For example, byte 27 gives 27 % 26 = 1, which is 'b'.
        /// </summary>
        static string RandomState
        {
            get
            {
                char[] chars = new char[16];
                byte[] buffer = new byte[1];
                for (int i = 0; i < chars.Length; i++)
                {
                    do
                    {
                        random.GetBytes(buffer);
                    }
                    while (buffer[0] >= 234);

                    chars[i] = (char)('a' + buffer[0] % 26);
                }

                return new string(chars);
            }
        }

        /// <summary>
        /// Recurses as long as a response carries a Location that differs from its own request URI,
        /// so the result is the last response in the chain.
        /// </summary>
        private static async Task<HttpResponseMessage> MakeGetRequest(HttpClient client, Uri requestUri)
        {
            var responseMessage = await client.GetAsync(requestUri).ConfigureAwait(false);
            if (responseMessage.Headers.Location != null && 
                responseMessage.RequestMessage.RequestUri != responseMessage.Headers.Location)
            {
                responseMessage = await MakeGetRequest(client, responseMessage.Headers.Location).ConfigureAwait(false);
            }

            return responseMessage;
        }

        /// <summary>
        /// Follows a redirect after the POST with GETs. A typical sequence is login post, then 302
        /// to the authorize endpoint, then 302 to the redirect URI with ?code=…; the returned
        /// response's request URI then holds the code.
        /// </summary>
        private static async Task<HttpResponseMessage> MakePostRequest(HttpClient client, Uri requestUri, HttpContent postContent)
        {
            var responseMessage = await client.PostAsync(requestUri, postContent).ConfigureAwait(false);
            if (responseMessage.Headers.Location != null && 
                responseMessage.RequestMessage.RequestUri != responseMessage.Headers.Location)
            {
                responseMessage = await MakeGetRequest(client, responseMessage.Headers.Location).ConfigureAwait(false);
            }

            return responseMessage;
        }

        /// <summary>
        /// An id_token anywhere in the fragment means IdToken. Otherwise the first query key that
        /// is "code" gives AuthorizationCode, and "id_token" or "token" gives IdToken. For example,
        /// "?state=x&amp;code=abc" gives AuthorizationCode, while a URI with neither key gives
        /// NotAuthenticated.
        /// </summary>
        private static ResponseState GetResponseState(Uri uri)
        {
            if (uri.Fragment.Contains("id_token"))
            {
                return ResponseState.IdToken;
            }

            string[] pairParts = uri.Query.Split(new char[] { '?', '&' }, StringSplitOptions.RemoveEmptyEntries);
            ResponseState state = ResponseState.NotAuthenticated;
            foreach (var pairPart in pairParts)
            {
                string[] keyValueArray = pairPart.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                if (keyValueArray[0] == "code")
                {
                    state = ResponseState.AuthorizationCode;
                    break;
                }

                if (keyValueArray[0] == "id_token" ||
                    keyValueArray[0] == "token")
                {
                    state = ResponseState.IdToken;
                    break;
                }
            }

            return state;
        }

        /// <summary>
        /// Finds the first "modelJson", takes the text between the next '&gt;' and the following
        /// '&lt;', HTML-decodes it and parses it. For example,
        /// '…modelJson"&gt;{&amp;quot;a&amp;quot;:1}&lt;/script&gt;' yields {"a":1}. It returns
        /// null when the marker is absent, and JObject.Parse throws on invalid JSON, which
        /// PerformLogin catches.
        /// </summary>
        private static JObject GetModel(string html)
        {
            // find model
            int start = html.IndexOf("modelJson");
            if (start < 0)
            {
                return null;
            }

            // find start index of model json
            start = html.IndexOf(">", start) + 1;

            // find end index of model json
            int end = html.IndexOf("<", start);

            // get model json
            string modelString = html.Substring(start, end - start);

            // decode html in model json string
            modelString = WebUtility.HtmlDecode(modelString);

            // make model json object
            return JObject.Parse(modelString);
        }

        /// <summary>
        /// Returns null when the model has no errorMessage property, which PerformLogin treats as
        /// no error.
        /// </summary>
        private static string GetErrorMessageFromModel(JObject model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return (string)model.SelectToken("errorMessage");
        }
    }
}
