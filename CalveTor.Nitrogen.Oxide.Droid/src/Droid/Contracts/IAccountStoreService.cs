/*
 * Contract for the Android account store: it tracks the logged-in user both as an app account and
 * as its stored Xamarin.Auth record, keeps saved passwords and OAuth2 settings, and switches which
 * stored account is active.
 */
using CalveTor.Nitrogen.Common.Data.Oxide;

namespace CalveTor.Nitrogen.Oxide.Droid.Contracts
{
    internal interface IAccountStoreService
    {
        IAccount LoggedInAccount { get; set; }
        Xamarin.Auth.Account LoggedInStoreAccount { get; set; }
        string GetLoggedInStoreAccountRefreshToken();

        void SaveCredentials(string username, string password);
        string RetrievePassword(string username);

        OAuth2Settings Settings { get; set; }

        void SetTokensOnLoggedInAccount(string accessToken, string refreshToken);
        void SetAllAccountsToInActive();
        void SetActiveUserAccount(Xamarin.Auth.Account storeAccount);
    }
}
