/*
 * Declares per-account state: a username, identity, access and refresh token strings, an expiry
 * time and IClaim pairs.
 */
namespace CalveTor.Nitrogen.Common.Data.Oxide
{
    using System;
    using System.Collections.Generic;

    public interface IAccount
    {
        string Username { get; set; }
        string IdToken { get; set; }
        string AccessToken { get; set; }

        DateTime ExpiryTime { get; set; }

        string RefreshToken { get; set; }

        ICollection<IClaim> Claims { get; set; }

    }
}
