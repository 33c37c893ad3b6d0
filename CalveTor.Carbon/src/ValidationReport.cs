/*
 * Holds the result of a validation: a validity flag and the report lines. Both are fixed at
 * construction. The flag is passed in separately and is not derived from the lines.
 */
namespace CalveTor.Carbon
{
    #region Using

    using System.Collections.Generic;
    using System.Linq;

    using CalveTor.Beryllium.ArgumentValidation;

    #endregion

    public sealed class ValidationReport
    {
        #region Private Members

        private readonly bool _isDataValid;
        private readonly IEnumerable<ValidationReportLine> _lines;

        #endregion

        #region Public Members

        public bool IsDataValid { get { return _isDataValid; } }

        public IEnumerable<ValidationReportLine> Lines
        {
            get
            {
                // Yields the stored lines one at a time, so callers never get the internal array
                // itself.
                foreach(var line in _lines)
                {
                    yield return line;
                }
            }
        }

        #endregion

        #region Constructors

        internal ValidationReport(bool isDataValid, 
                                  IEnumerable<ValidationReportLine> lines)
        {
            Validate.Argument(lines, "lines").IsNotNull();
            _isDataValid = isDataValid;
            // Copying evaluates a lazy sequence once and keeps the report unchanged by later
            // changes to the source.
            _lines = lines.ToArray();
        }
        #endregion
    }
}
