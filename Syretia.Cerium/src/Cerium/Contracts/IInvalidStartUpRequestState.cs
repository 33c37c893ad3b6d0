/*
 * Internal contract with one method that moves request state at start-up.
 */
namespace Syretia.Cerium.Contracts
{
    interface IInvalidStartUpRequestState
    {
        void TransitionStateOnStartUp();
    }
}
