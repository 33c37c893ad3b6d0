/*
 * Holds one validation message and the data items it concerns. The constructor requires non-null
 * items and a message that is not null, empty or whitespace. It copies the items into an array, so
 * the line keeps the items it was given.
 */
namespace CalveTor.Carbon
{
    #region Using

    using System.Collections.Generic;
    using System.Linq;

    using CalveTor.Beryllium.ArgumentValidation;

    #endregion

    public sealed class ValidationReportLine
    {
        #region Private Members

        private readonly IEnumerable<DataItem> _invalidDataItems;
        private readonly string _message;

        #endregion

        #region Public Members

        public IEnumerable<DataItem> InvalidDataItems
        {
            get { return _invalidDataItems; }
        }

        public string Message { get { return _message; } }

        #endregion

        #region Constructors

        internal ValidationReportLine(IEnumerable<DataItem> invalidDataItems, string message)
        {
            Validate.Argument(invalidDataItems, "invalidDataItems").IsNotNull()
                    .AndArgument(message, "message").IsNotNullOrWhiteSpace();

            // ToArray takes a snapshot, so later changes to the caller's collection are not seen.
            _invalidDataItems = invalidDataItems.ToArray();
            _message = message;
        }

        #endregion
    }
}
