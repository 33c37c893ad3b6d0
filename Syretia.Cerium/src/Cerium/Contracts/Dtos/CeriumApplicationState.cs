using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// The Cerium apps' application state; it adds nothing to the framework's own yet.
    /// </summary>
    public class CeriumApplicationState : ApplicationState
    {
        /// <summary>
        /// Called once the application's services are started; there is no Cerium state to set up.
        /// </summary>
        public virtual void InitializeState()
        {
        }
    }
}
