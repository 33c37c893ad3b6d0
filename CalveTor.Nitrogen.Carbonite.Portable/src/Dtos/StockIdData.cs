/*
 * Parses a scanned or typed string into tenant and stock ids, running again each time RawData is
 * assigned. Results and DecodeSuccess are reset before every attempt, so a failed parse never
 * leaves values from an earlier input.
 */
using System;
using System.Text.RegularExpressions;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Common.Diagnostic;

namespace CalveTor.Nitrogen.Carbonite.Portable.Dtos
{
    public class StockIdData
    {
        private string _rawData;
        public string RawData
        {
            get { return _rawData; }
            set
            {
                _rawData = value;
                ExtractData();
            }
        }

        public bool DecodeSuccess { get; private set; }

        public string StockId { get; private set; }

        public string TenantId { get; private set; }

        private void ExtractData()
        {
            try
            {
                // Resetting first means that a non-matching input, or one that throws, leaves
                // DecodeSuccess false and both ids empty.
                DecodeSuccess = false;
                ClearValues();

                // Takes the last two slash-led segments at the end of the text: "/abc/123" gives
                // TenantId "abc" and StockId "123", "x/abc/123/" gives TenantId "123" and an empty
                // StockId, and "abc/123" does not match.
                var match = Regex.Match(_rawData, @"\/(?<TenantId>[^\/]*)\/(?<StockId>[^\/]*)$");
                if (!match.Success)
                    return;

                TenantId = match.Groups["TenantId"].Value;
                StockId = match.Groups["StockId"].Value;

                DecodeSuccess = true;
            }
            catch (Exception e)
            {
                // For example, a null RawData makes Regex.Match throw ArgumentNullException, which
                // is logged here instead of escaping the property setter.
                Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
            
        }

        private void ClearValues()
        {
            TenantId = string.Empty;
            StockId = string.Empty;
        }
    }
}
