using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;

namespace CalveTor.Silicon.Common.Contracts.Dtos
{
    /// <summary>
    /// The state of the Silicon app.
    /// </summary>
    public class SiliconApplicationState : ApplicationState
    {
        /// <summary>
        /// Takes the version data of the last check, so that the first usability check can go on
        /// without waiting for the server.
        /// </summary>
        public void InitializeState()
        {
            Container.Current.Resolve<IVersionCheckingService>().LoadApplicationStateVersionDataFromFile();
        }
    }
}
