/*
 * Parses a scanned string into tenant and stock ids. Each assignment to RawData reruns
 * ExtractData, which first empties both ids and then matches the last two slash-separated
 * segments. On a match, ExtractData stamps DateCaptured with the current time and sets
 * DecodeSuccess to true; otherwise both ids stay empty.
 */
using System;
using System.Text.RegularExpressions;

namespace CalveTor.Carbon.Data
{
    public class StockItem
    {
        private string _rawData;

        public string RawData
        {
            get
            {
                return _rawData;
            }

            set
            {
                _rawData = value;
                ExtractData();
            }
        }

        public bool DecodeSuccess { get; private set; }

        public string ParseException { get; set; }

        public string StockId { get; private set; }

        public string TenantId { get; private set; }

        public DateTimeOffset DateCaptured { get; set; }

        private void ExtractData()
        {
            try
            {
                DecodeSuccess = false;
                ClearValues();
                // The pattern must end with a slash, a tenant segment, a slash and a stock
                // segment; e.g. "x/t1/s9" gives TenantId "t1" and StockId "s9", while "s9" alone
                // does not match.
                var m = Regex.Match(
                    _rawData,
                    "\\/(?<TenantId>[^\\/]*)\\/(?<StockId>[^\\/]*)$");
                if (!m.Success)
                {
                    return;
                }

                TenantId = m.Groups[nameof(TenantId)].Value;
                StockId = m.Groups[nameof(StockId)].Value;
                DateCaptured = DateTimeOffset.Now;
                DecodeSuccess = true;
            }
            catch (Exception ex)
            {
                // Null RawData ends up here because Regex.Match throws on null input, so both ids
                // stay empty and DecodeSuccess stays false.
                ParseException = "Exception: " + ex.Message;
            }
        }

        private void ClearValues()
        {
            TenantId = string.Empty;
            StockId = string.Empty;
        }
    }
}
