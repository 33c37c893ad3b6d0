using System.Linq;

namespace CalveTor.Nitrogen.Common.Helpers
{
    public static class PhoneNumberNormalizer
    {
        private const string CountryCode = "27";

        /// <summary>
        /// One form of a cellphone number however it was typed: its digits only, in international
        /// form without "+" or "00" ("082 000 0000" and "+27 82 000 0000" both give "27820000000").
        /// </summary>
        public static string Normalize(string number)
        {
            if (number == null)
            {
                return null;
            }

            var digits = new string(number.Where(char.IsDigit).ToArray());
            if (digits.StartsWith("00"))
            {
                return digits.Substring(2);
            }

            return digits.StartsWith("0") ? CountryCode + digits.Substring(1) : digits;
        }
    }
}
