// Stand-in for Thinktecture.IdentityModel.Client.EpochTimeExtensions of the
// Thinktecture.IdentityModel.Client package: Unix time in whole seconds.
using System;

namespace Thinktecture.IdentityModel.Client
{
    public static class EpochTimeExtensions
    {
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Seconds since 1970-01-01 UTC; a local or unspecified time is taken as local.</summary>
        public static long ToEpochTime(this DateTime dateTime)
        {
            DateTime utc = dateTime.Kind == DateTimeKind.Utc ? dateTime : dateTime.ToUniversalTime();
            return (long)Math.Floor((utc - Epoch).TotalSeconds);
        }
    }
}
