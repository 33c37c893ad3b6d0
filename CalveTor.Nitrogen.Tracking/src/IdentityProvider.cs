/*
 * Supplies the identity token to the SAS client through a shared instance that is created on first
 * use. The token and whether it has expired come from Oxide's logged-in state, and the user id
 * comes from the "sub" claim.
 */
using CalveTor.Aluminum.Sas;
using CalveTor.Nitrogen.Oxide;

namespace CalveTor.Nitrogen.Tracking
{
    public class IdentityProvider : IIdentityTokenProvider
    {
        public static IdentityProvider Get()
        {
            if (_identityProvider == null)
            {
                _identityProvider = new IdentityProvider();
            }


            return _identityProvider;
        }



        public string GetIdentityToken()
        {
            return Oxide.Oxide.LoggedInAccessToken;
        }

        public bool IsTokenExpired => !Oxide.Oxide.HasValidToken();

        public static string GetUserId()
        {
            return Claims.ValueOf("sub");
        }

        private static IdentityProvider _identityProvider = null;
    }
}
