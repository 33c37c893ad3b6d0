using System;

namespace CalveTor.Nitrogen.Oxide
{
    /// <summary>
    /// The OAuth2 setting used for authentication and used by Oxide. 
    /// </summary>
    public sealed class OAuth2Settings
    {

        /// <summary>
        /// Client identifier sent to the identity server.
        /// </summary>
        public string ClientId { get; set; }

        public string Scope { get; set; }

        /// <summary>
        /// Gets or sets the authorize URI.
        /// </summary>
        /// <value>The authorize URI.</value>
        public Uri AuthorizeUri { get; set; }

        /// <summary>
        /// Gets or sets the redirect URI.
        /// </summary>
        /// <value>The redirect URI.</value>
        public Uri RedirectUri { get; set; }
        /// <summary>
        /// Identifier of the store used for saved accounts.
        /// </summary>
        public string StoreId { get; set; }

        /// <summary>
        /// Gets or sets the token uri.
        /// </summary>
        /// <value>The token uri.</value>
        public Uri TokenUri { get; set; }

        /// <summary>
        /// Gets or sets the client secret from server
        /// </summary>
        /// <value>The client secret.</value>
        public string ClientSecret { get; set; }

        /// <summary>
        /// If true, Oxide will attempt to re-use the refresh token
        /// to obtain a new access token
        /// </summary>
        public bool AutoRefreshToken { get; set; }

        /// <summary>
        /// The seconds interval with which the tokens should be auto refreshed
        /// </summary>
        public int AutoRefreshTokenIntervalInSeconds { get; set; }
    }
}
