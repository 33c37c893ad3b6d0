/*
 * Immutable outcome of adding a stock-take entry: the item that was added, whether an equal entry
 * already existed, and whether the add succeeded.
 */
namespace CalveTor.Carbon.Data
{
    public class StockTakeAddResult
    {
        public StockTakeAddResult(
            StockTakeItem item,
            bool previouslyAdded,
            bool addedSuccessfully)
        {
            Item = item;
            PreviouslyAdded = previouslyAdded;
            AddedSuccessfully = addedSuccessfully;
        }

        public StockTakeItem Item { get; }

        public bool PreviouslyAdded { get; }

        public bool AddedSuccessfully { get; }
    }
}
