using SQLite;
using System.Linq;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Sqlite.Common
{
    /// <summary>
    /// Class that allows us to get a SQLite connection from Platform specific code
    /// </summary>
    public class DatabaseService : IDatabaseService, IDatabasePlatformService
    {
        /// <summary>
        /// Resolved once in the constructor, so every GetConnection call goes to the same platform
        /// implementation for the lifetime of this instance.
        /// </summary>
        readonly IDatabasePlatformService _platformService;

        public DatabaseService()
        {
            // Get plaform-specific implementation
            _platformService = DependencyService.Get<IDatabasePlatformService>();
        }

        
        /// <summary>
        /// Passes the file name through unchanged, so where the file lives and how it is opened are
        /// decided by the platform code.
        /// </summary>
        public SQLiteConnection GetConnection(string fileName)
        {
            // Call platform-specific method
            return _platformService.GetConnection(fileName);
        }
    }

    /// <summary>
    /// Interface for platform-specific implementations
    /// This will contain platform-dependent Methods.
    /// </summary>
    public interface IDatabasePlatformService
    {
        SQLiteConnection GetConnection(string fileName);
    }
}
