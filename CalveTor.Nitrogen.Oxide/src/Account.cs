/*
 * Mutable data holder for one signed-in account, carrying its identifiers, display name, identity,
 * access and refresh tokens, expiry time and claims, with no behaviour of its own.
 */
using System;
using CalveTor.Nitrogen.Common.Data.Oxide;
using System.Collections.Generic;

namespace CalveTor.Nitrogen.Oxide
{
    public sealed class Account : IAccount
    {
        public string SubjectId { get; set; }
        public string Username { get; set; }

        public string FullName { get; set; }
        public string IdToken { get; set; }
        public string AccessToken { get; set; }
        public DateTime ExpiryTime { get; set; }
        public string RefreshToken { get; set; }
        public ICollection<IClaim> Claims { get; set; }
    }
}
