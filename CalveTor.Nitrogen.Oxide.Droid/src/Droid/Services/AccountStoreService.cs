/*
 * Keeps Android user accounts in a Xamarin.Auth AccountStore under the service id from the OAuth2
 * settings, marking the active one with an "is_active_user" property. Construction loads the
 * settings and makes the first stored account flagged active the logged-in one. Each active record
 * is mirrored as an IAccount whose name, subject and expiry come from its access token's claims.
 * Saved passwords live on their own records and are cached in memory per username once they are
 * saved or read.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Oxide.Droid.Contracts;

namespace CalveTor.Nitrogen.Oxide.Droid.Services
{
    public class AccountStoreService : IAccountStoreService
    {
        private readonly Xamarin.Auth.AccountStore _store;
        /// <summary>
        /// Username-to-password cache filled by SaveCredentials and RetrievePassword; it lasts only
        /// as long as this instance.
        /// </summary>
        private readonly Dictionary<string,string> _userCreditialCache; 

        public AccountStoreService()
        {
            _store = Xamarin.Auth.AccountStore.Create(Application.Context);
            _userCreditialCache = new Dictionary<string, string>();
            Settings = Container.Current.Resolve<OAuth2Settings>();
            // Settings must be assigned before this call, because the store lookup uses
            // Settings.StoreId.
            SetInitialLoggedInAccount();
        }

        public IAccount LoggedInAccount { get; set; }
        public Xamarin.Auth.Account LoggedInStoreAccount { get; set; }

        public OAuth2Settings Settings { get; set; }

        public void SetTokensOnLoggedInAccount(string accessToken, string refreshToken)
        {
            // Both copies are updated, but the store is written only when LoggedInAccount is set.
            if (LoggedInStoreAccount != null)
            {
                LoggedInStoreAccount.Properties["access_token"] = accessToken;
                LoggedInStoreAccount.Properties["refresh_token"] = refreshToken;
            }

            if (LoggedInAccount != null)
            {
                LoggedInAccount.AccessToken = accessToken;
                LoggedInAccount.RefreshToken = refreshToken;
                SaveLoggedInStoreAccount();
            }
        }

        public string GetLoggedInStoreAccountRefreshToken()
        {
            if (LoggedInStoreAccount == null ||
                !LoggedInStoreAccount.Properties.ContainsKey("refresh_token"))
            {
                return null;
            }

            return LoggedInStoreAccount.Properties["refresh_token"];
        }

        public void SaveCredentials(string username, string password)
        {
            var account = new Xamarin.Auth.Account
            {
                Username = username
            };

            // This record carries only the username and password: no tokens and no active flag.
            account.Properties.Add("password",password);

            _store.Save(account, Settings.StoreId);

            UpdateUserCreditialStore(username,password);

        }
        public string RetrievePassword(string username)
        {
            // The cache is checked first, so a password seen earlier is returned without reading
            // the store.
            if (_userCreditialCache.ContainsKey(username))
            {
                return _userCreditialCache[username];
            }

            var storeAccount = GetStoreAccounts().SingleOrDefault(
                a => a.Username.Equals(username));

            if (storeAccount == null || !storeAccount.Properties.ContainsKey("password"))
            {
                return null;
            }

           

            var password = storeAccount.Properties["password"] as string;

            // Caching the value lets later lookups for this username skip the store.
            UpdateUserCreditialStore(username,password);

            return password;
        }

        public void SetAllAccountsToInActive()
        {
            foreach (var storeAccount in GetStoreAccounts())
            {
                // Only records flagged true are rewritten with false; records without the flag, or
                // already false, are not saved again.
                if (storeAccount.Properties.ContainsKey("is_active_user")
                    && bool.Parse(storeAccount.Properties["is_active_user"]))
                {
                    storeAccount.Properties["is_active_user"] = bool.FalseString;
                    _store.Save(storeAccount, Settings.StoreId);
                }
            }

            // The in-memory logged-in account is cleared even when no stored record was flagged.
            ClearActiveAccount();
        }

        public void SetActiveUserAccount(Xamarin.Auth.Account storeAccount)
        {
            // Clearing every flag first leaves the given record as the only one flagged active
            // once it is saved.
            SetAllAccountsToInActive();
            SetLoggedInAccount(storeAccount);
        }

        private void SetInitialLoggedInAccount()
        {
            // The first record flagged true wins; with none, no account is logged in after
            // construction.
            foreach (var storeAccount in GetStoreAccounts())
            {
                if (storeAccount.Properties.ContainsKey("is_active_user")
                    && bool.Parse(storeAccount.Properties["is_active_user"]))
                {
                    SetLoggedInAccount(storeAccount);
                    return;
                }
            }
        }

        private void SaveLoggedInStoreAccount()
        {
            _store.Save(LoggedInStoreAccount, Settings.StoreId);
        }

        private ICollection<Xamarin.Auth.Account> GetStoreAccounts()
        {
            return _store.FindAccountsForService(Settings.StoreId).ToList();
        }

        private void SetLoggedInAccount(Xamarin.Auth.Account account)
        {
            // AddOrUpdate sets the flag whether or not the key exists, and the save below makes it
            // persist.
            account.Properties.AddOrUpdate("is_active_user", bool.TrueString);

            LoggedInStoreAccount = account;
            LoggedInAccount = GetIAccount(account);
            SaveLoggedInStoreAccount();
        }

        private void ClearActiveAccount()
        {
            LoggedInStoreAccount = default(Xamarin.Auth.Account);
            LoggedInAccount = default(IAccount);
        }

        private IAccount GetIAccount(Xamarin.Auth.Account account)
        {
            if (account == null)
            {
                return null;
            }

            var idToken = account.Properties["id_token"];
            var accessToken = account.Properties["access_token"];
            // Name, subject and expiry are taken from the access token's claims, not from the id
            // token.
            var claims = GetClaimsImpl(accessToken);
            var username = account.Username;

            var name = claims.FirstOrDefault(o => o.Name == "name")?.Value;
            var sub = claims.FirstOrDefault(o => o.Name == "sub")?.Value;
            var exp = claims.SingleOrDefault(o => o.Name == "exp")?.Value;

            var expiryDate = System.DateTime.Parse(exp);

            var result = new Account()
            {
                IdToken = idToken,
                AccessToken = accessToken,
                ExpiryTime = expiryDate,
                Username = username,
                Claims = claims,
                SubjectId = sub,
                FullName = name
            };

            // The refresh token is optional; without it, RefreshToken on the result stays unset.
            if (account.Properties.ContainsKey("refresh_token"))
            {
                result.RefreshToken = account.Properties["refresh_token"];
            }

            return result;
        }

        private ICollection<IClaim> GetClaimsImpl(string accessToken)
        {
            // A null token falls back to the logged-in account's token; a blank result gives an
            // empty claim list without parsing.
            var token = accessToken ?? LoggedInAccount?.AccessToken;

            if (!string.IsNullOrWhiteSpace(token))
            {
                return Claims.Parse(token);
            }

            return Enumerable.Empty<IClaim>().ToList();
        }

        private void UpdateUserCreditialStore(string username, string password)
        {
            // An existing username is overwritten in place and a new one is added, so each
            // username keeps its latest password.
            if (_userCreditialCache.ContainsKey(username))
            {
                _userCreditialCache[username] = password;
                return;
            }

            _userCreditialCache.Add(username,password);
        }
    }
}
