/*
 * Keeps the stock-take entries and the start and end times of the session. Each Add method returns
 * early on null or empty input. Otherwise it builds a new entry from the value, creates the list
 * if needed, and checks for an earlier equal entry. It then appends the new entry regardless and
 * moves DateEnded to the current time, setting DateStarted on the first add. ClearData empties the
 * list and resets both dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalveTor.Carbon.Data
{
    public class StockTakeData
    {
        public List<StockTakeItem> StockTakeItems { get; set; }

        public DateTimeOffset? DateStarted { get; set; }

        public DateTimeOffset? DateEnded { get; set; }

        public StockTakeAddResult AddStockTakeItemFromScannedLicenseDisk(string value)
        {
            // Empty input adds nothing but still reports success, with a null item and
            // PreviouslyAdded false; the other two Add methods do the same.
            if (string.IsNullOrEmpty(value))
            {
                return new StockTakeAddResult(null, false, true);
            }

            var stockItem = new StockTakeItem
                            {
                                DateCaptured = DateTimeOffset.Now
                            };
            if (stockItem.ScannedLicenseDisk == null)
            {
                stockItem.ScannedLicenseDisk = new VehicleLicenseDiskData();
            }

            // Setting RawData runs the disk parser, which fills the decoded fields of the new
            // VehicleLicenseDiskData.
            stockItem.ScannedLicenseDisk.RawData = value;
            if (StockTakeItems == null)
            {
                StockTakeItems = new List<StockTakeItem>();
            }

            // Duplicates are matched on the raw disk text, ignoring case. Entries without a disk
            // compare null, which never equals a non-empty value.
            var previouslyAdded =
                StockTakeItems
                    .FirstOrDefault(
                        s =>
                        string.Compare(
                            s.ScannedLicenseDisk?.RawData,
                            stockItem.ScannedLicenseDisk.RawData,
                            StringComparison.OrdinalIgnoreCase) == 0) != null;
            // The entry is added even when a duplicate was found; callers learn of the duplicate
            // only through PreviouslyAdded.
            StockTakeItems.Add(stockItem);
            // DateEnded tracks the latest add, while DateStarted is copied only once, so the two
            // dates span the session.
            DateEnded = DateTimeOffset.Now;
            if (DateStarted == null)
            {
                DateStarted = DateEnded;
            }
            return new StockTakeAddResult(stockItem, previouslyAdded, true);
        }

        public StockTakeAddResult AddStockTakeItemFromCustomValue(
            string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return new StockTakeAddResult(null, false, true);
            }

            var stockItem = new StockTakeItem
                            {
                                DateCaptured = DateTimeOffset.Now,
                                CustomId = value
                            };

            if (StockTakeItems == null)
            {
                StockTakeItems = new List<StockTakeItem>();
            }

            // Custom ids are compared without regard to case, so "abc" matches an earlier "ABC".
            var previouslyAdded =
                StockTakeItems
                    .FirstOrDefault(
                        s =>
                        string.Compare(
                            s.CustomId,
                            stockItem.CustomId,
                            StringComparison.OrdinalIgnoreCase) == 0) != null;

            StockTakeItems.Add(stockItem);
            DateEnded = DateTimeOffset.Now;
            if (DateStarted == null)
            {
                DateStarted = DateEnded;
            }
            return new StockTakeAddResult(stockItem, previouslyAdded, true);
        }

        public StockTakeAddResult AddStockItemFromScannedValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return new StockTakeAddResult(null, false, true);
            }

            var stockItem = new StockTakeItem
                            {
                                DateCaptured = DateTimeOffset.Now
                            };
            if (stockItem.ScannedStockId == null)
            {
                stockItem.ScannedStockId = new StockItem();
            }

            // Assigning RawData parses the value, so StockId becomes the last slash segment, or
            // stays empty when decoding fails.
            stockItem.ScannedStockId.RawData = value;
            if (StockTakeItems == null)
            {
                StockTakeItems = new List<StockTakeItem>();
            }

            // Only the parsed StockId is compared, with case-sensitive equality. Two undecodable
            // scans both have an empty StockId and so count as duplicates, while entries from the
            // other Add methods compare as null.
            var previouslyAdded =
                StockTakeItems
                    .FirstOrDefault(s => s.ScannedStockId?.StockId ==
                                         stockItem.ScannedStockId.StockId)
                != null;
            StockTakeItems.Add(stockItem);
            DateEnded = DateTimeOffset.Now;
            if (DateStarted == null)
            {
                DateStarted = DateEnded;
            }
            return new StockTakeAddResult(stockItem, previouslyAdded, true);
        }

        public void ClearData()
        {
            // If the list is null it stays null, and only the dates are reset.
            StockTakeItems?.Clear();
            DateStarted = null;
            DateEnded = null;
        }
    }
}
