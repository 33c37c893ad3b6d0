using System.Threading.Tasks;

namespace CalveTor.Nitrogen.Common.Contracts
{
    /// <summary>
    /// Keeps local application state version data in step with the Helium server.
    /// </summary>
    public interface IVersionCheckingService
    {
        /// <summary>
        /// Fetches the ApplicationStateVersion Data from Helium and updates the local file system.
        /// </summary>
        Task RefreshApplicationStateVersionDataFromServer();

        /// <summary>
        /// Attempts to read the latest version data from the file system.
        /// </summary>
        void LoadApplicationStateVersionDataFromFile();

        /// <summary>
        /// Base address of the Helium client used when refreshing version data.
        /// </summary>
        string HeliumClientUrl { get; set; }
    }
}
