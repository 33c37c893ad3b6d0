// Stand-in for Thinktecture.IdentityModel.Client.Base64Url of the Thinktecture.IdentityModel.Client
// package: base64url (RFC 4648 section 5, no padding) as JWT segments use it.
using System;

namespace Thinktecture.IdentityModel.Client
{
    public static class Base64Url
    {
        public static byte[] Decode(string arg)
        {
            if (arg == null)
                throw new ArgumentNullException(nameof(arg));

            string s = arg.Replace('-', '+').Replace('_', '/');
            switch (s.Length % 4)
            {
                case 0:
                    break;
                case 2:
                    s += "==";
                    break;
                case 3:
                    s += "=";
                    break;
                default:
                    throw new FormatException("Illegal base64url string.");
            }

            return Convert.FromBase64String(s);
        }
    }
}
