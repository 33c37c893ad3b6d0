// Stand-in for Xamarin.Auth.AccountStore of the Xamarin.Auth package: the accounts that the app
// keeps on the device, per service id. On Android they are in a key store file of the app's
// private folder; here they are in a JSON file there (Context.FilesDir), read and written whole.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content;

namespace Xamarin.Auth
{
    public abstract class AccountStore
    {
        public static AccountStore Create(Context context)
        {
            return new FileAccountStore(Path.Combine(context.FilesDir.AbsolutePath, "Xamarin.Auth.Accounts.json"));
        }

        public abstract IEnumerable<Account> FindAccountsForService(string serviceId);

        /// <summary>Saves the account under the service id, in place of one of the same user name.</summary>
        public abstract void Save(Account account, string serviceId);

        sealed class FileAccountStore : AccountStore
        {
            readonly string _path;
            readonly object _gate = new object();

            public FileAccountStore(string path)
            {
                _path = path;
            }

            public override IEnumerable<Account> FindAccountsForService(string serviceId)
            {
                lock (_gate)
                {
                    return Read().TryGetValue(serviceId, out List<StoredAccount> accounts)
                        ? accounts.Select(a => new Account(a.Username, a.Properties)).ToList()
                        : new List<Account>();
                }
            }

            public override void Save(Account account, string serviceId)
            {
                lock (_gate)
                {
                    Dictionary<string, List<StoredAccount>> services = Read();
                    if (!services.TryGetValue(serviceId, out List<StoredAccount> accounts))
                        services[serviceId] = accounts = new List<StoredAccount>();
                    accounts.RemoveAll(a => a.Username == account.Username);
                    accounts.Add(new StoredAccount { Username = account.Username, Properties = new Dictionary<string, string>(account.Properties) });
                    File.WriteAllText(_path, JsonSerializer.Serialize(services));
                }
            }

            Dictionary<string, List<StoredAccount>> Read()
            {
                return File.Exists(_path)
                    ? JsonSerializer.Deserialize<Dictionary<string, List<StoredAccount>>>(File.ReadAllText(_path))
                    : new Dictionary<string, List<StoredAccount>>();
            }
        }

        sealed class StoredAccount
        {
            public string Username { get; set; }

            public Dictionary<string, string> Properties { get; set; }
        }
    }
}
