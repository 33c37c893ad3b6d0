/*
 * Holds the parts of a postal address and renders them as one line or as several lines. Both
 * renderers follow the same rules: a street number is written only together with a street name,
 * and empty or whitespace parts are skipped. Province, Country and PostalCode are never written.
 * ToString uses the multi-line form.
 */
using System.Text;

namespace CalveTor.Nitrogen.Common.Location.Contracts.Dtos
{
    public class Address
    {
        public string StreetNumber;
        public string StreetName;
        public string Suburb;
        public string City;
        public string Province;
        public string Country;
        public string PostalCode;

        public override string ToString()
        {
            return ToInMultiLineString();
        }

        /// <summary>
        /// Each part written is followed by a comma and a space, so StreetNumber "12", StreetName
        /// "Main Rd" and City "Durban" give "12 Main Rd, Durban, ". With every part blank the
        /// result is an empty string.
        /// </summary>
        public string ToInLineString()
        {
            var builder = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(StreetNumber) && !string.IsNullOrWhiteSpace(StreetName))
            {
                builder.Append(StreetNumber + " " + StreetName + ", ");
            }
            else if (!string.IsNullOrWhiteSpace(StreetName))
            {
                builder.Append(StreetName + ", ");
            }
            if (!string.IsNullOrWhiteSpace(Suburb))
            {
                builder.Append(Suburb + ", ");
            }
            if (!string.IsNullOrWhiteSpace(City))
            {
                builder.Append(City + ", ");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Each part ends with its own line break, so the result ends with a newline unless it is
        /// empty.
        /// </summary>
        public string ToInMultiLineString()
        {
            var builder = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(StreetNumber) && !string.IsNullOrWhiteSpace(StreetName))
            {
                builder.AppendLine(StreetNumber + " " + StreetName);
            }
            else if (!string.IsNullOrWhiteSpace(StreetName))
            {
                builder.AppendLine(StreetName);
            }
            if (!string.IsNullOrWhiteSpace(Suburb))
            {
                builder.AppendLine(Suburb);
            }
            if (!string.IsNullOrWhiteSpace(City))
            {
                builder.AppendLine(City);
            }
            return builder.ToString();
        }
    }
}
