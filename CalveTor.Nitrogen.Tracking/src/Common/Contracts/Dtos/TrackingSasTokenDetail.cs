/*
 * Holds a SasToken string with the times it was generated and is expected to expire.
 */
using System;

namespace CalveTor.Nitrogen.Tracking.Common.Contracts.Dtos
{
    public class TrackingSasTokenDetail
    {
        public string SasToken { get; set; }
        public DateTime GenerationTimeStamp { get; set; }
        public DateTime ExpectedExpiryTimeStamp { get; set; }
    }
}
