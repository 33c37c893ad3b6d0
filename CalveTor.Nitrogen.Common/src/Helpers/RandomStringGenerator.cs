using System;
using System.Linq;

namespace CalveTor.Nitrogen.Common.Helpers
{
    public static class RandomStringGenerator
    {
        private const string UpperCaseCharacters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        private const string Characters = UpperCaseCharacters + "abcdefghijkmnpqrstuvwxyz";
        private static readonly Random Random = new Random();

        /// <summary>
        /// A code for the user to quote to support: the prefix and then length random characters.
        /// </summary>
        public static string GetErrorCode(string prefix, int length, bool upperCaseOnly = false)
        {
            var characters = upperCaseOnly ? UpperCaseCharacters : Characters;
            lock (Random)
            {
                return prefix + new string(Enumerable.Range(0, length).Select(_ => characters[Random.Next(characters.Length)]).ToArray());
            }
        }
    }
}
