/*
 * Records when the most recent successful and unsuccessful uploads happened.
 */
using System;

namespace CalveTor.Nitrogen.Tracking.Common.Contracts.Dtos
{
    public class TrackingServiceStatistics
    {
        public DateTime DateOfLastSuccessfulUpload { get; set; }
        public DateTime DateOfLastUnsuccessfulUpload { get; set; }
    }
}
