using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Data.Oxide;
using System;
using Thinktecture.IdentityModel.Client;
using System.Text;

namespace CalveTor.Nitrogen.Oxide
{
    /// <summary>
    /// This class contains extensions for logged in user claims.
    /// </summary>
    public static class Claims
    {
        /// <summary>
        /// Gets all claims.
        /// </summary>
        /// <value>All claims.</value>
        public static ICollection<IClaim> All
        {
            get
            {
                return Container.Current.Resolve<IAuthenticationService>().GetClaims();
            }
        }

        /// <summary>
        /// Determines whether has a claim by the specified name.
        /// </summary>
        /// <returns><c>true</c> if has claim the specified name; otherwise, <c>false</c>.</returns>
        public static bool HasClaim(string name)
        {
            return GetMultiValuedClaim(name).Any();
        }

        /// <summary>
        /// Gets the value of the specified claim.
        /// </summary>
        /// <returns>The value.</returns>
        public static string ValueOf(string name)
        {
            // SingleOrDefault throws if the name occurs more than once, so multi-valued claims
            // must go through ValuesOf.
            var claim = GetSingleValuedClaim(name);

            // A missing claim yields an empty string rather than null.
            return claim == null ? string.Empty : claim.Value;
        }

        /// <summary>
        /// Gets the value(s) of the specified claim..
        /// For claim contain multiple values e.g. scopes
        /// </summary>
        /// <returns>The value.</returns>
        public static IEnumerable<string> ValuesOf(string name)
        {
            return GetMultiValuedClaim(name).Select(c => c.Value);
        }

        /// <summary>
        /// Gets the converted value of the specified claim.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <typeparam name="T">The type being converted to.</typeparam>
        public static T ValueOf<T>(string name)
        {
            // A missing claim converts from an empty string, which throws for numeric types.
            return (T)Convert.ChangeType(ValueOf(name),typeof(T));
        }

        /// <summary>
        /// Gets the claim by the specified name.
        /// </summary>
        /// <returns>The claim by the specified name.</returns>
        public static IClaim GetSingleValuedClaim(string name)
        {
            // Resolves the service on every call, so claims always reflect the current platform
            // state.
            return Container.Current.Resolve<IAuthenticationService>().GetClaims()
                .SingleOrDefault(o => o.Name == name);
        }

        /// <summary>
        ///  Gets the claim(s) by the specified name.
        /// For claim contain multiple values e.g. scopes.
        /// </summary>
        /// <returns>The multi valued claim.</returns>
        public static IEnumerable<IClaim> GetMultiValuedClaim(string name)
        {
            // ToList materialises the matches at once, so later changes to the stored claims do
            // not affect the result.
            return Container.Current.Resolve<IAuthenticationService>().GetClaims()
                .Where(o => o.Name == name).ToList();
        }
        /// <summary>
        /// Reads the payload segment of a JWT without checking its signature; a token with fewer
        /// than two dot-separated parts throws.
        /// </summary>
        public static ICollection<IClaim> Parse(string token)
        {
            EpochTimeExtensions.ToEpochTime(DateTime.Now);
            string base64EncodedPayload = token.Split(new char[] { '.' }).ElementAt(1);
            byte[] bytes = Base64Url.Decode(base64EncodedPayload);
            string payLoad = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

            JObject claimsObj = JObject.Parse(payLoad);

            List<IClaim> claims = new List<IClaim>();
            foreach (var claim in claimsObj.Properties())
            {
                // Array claims such as scopes are joined with single spaces, so ["a","b"] becomes
                // "a b".
                var claimValue = claim.Value.Type == JTokenType.Array
                    ? string.Join(" ", claim.Values().Select(o => o.Value<string>()))
                    : claim.Value.Value<string>();

                // Epoch seconds become a local DateTime string, e.g. 3600 becomes 1970-01-01 01:00
                // UTC shown in local time; a non-numeric value makes long.Parse throw.
                if (claim.Name == "exp" || claim.Name == "auth_time")
                {
                    var dateTime = new DateTime(1970, 1, 1);
                    dateTime = dateTime.AddSeconds(long.Parse(claimValue));
                    dateTime = dateTime.ToLocalTime();

                    claimValue = dateTime.ToString();
                }
                claims.Add(new Claim(claim.Name, claimValue));
            }

            return claims;
        }
    }
}
