using System.Linq;

namespace CalveTor.Beryllium.Text
{
    /// <summary>
    /// Brings captured text to one form so that values typed or scanned differently compare equal.
    /// </summary>
    public static class StringNormalizationExtensions
    {
        /// <summary>
        /// Keeps only the letters and digits, in upper case; null stays null.
        /// </summary>
        public static string ToNormalized(this string value)
        {
            if (value == null)
            {
                return null;
            }

            return new string(value.Where(char.IsLetterOrDigit).Select(char.ToUpperInvariant).ToArray());
        }
    }
}
