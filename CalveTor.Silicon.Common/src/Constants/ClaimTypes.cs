/*
 * Claim type names kept as string constants: one for capturing incidents, a general stock claim
 * plus several source-specific stock claims, and one for inspection, each a dotted lower-case
 * name.
 */
using CalveTor.Silicon.Common.Common;

namespace CalveTor.Silicon.Common.Constants
{
    public static class ClaimTypes
    {
        public const string CaptureIncident = "silicon.captureincident";

        public const string GeneralStock = "silicon.stockin";
        public const string ItacStock = "silicon.itac.stock";
        public const string AuctionNationStock = "silicon.auctionnation.stock";
        public const string RenewItStock = "silicon.renewit.stock";
        public const string HallmarkStock = "silicon.hallmark.stock";

        public const string NeonInpsection = "neon.inspection";
    }
}
