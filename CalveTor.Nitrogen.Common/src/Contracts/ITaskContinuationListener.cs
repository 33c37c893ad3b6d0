using System.Threading.Tasks;

namespace CalveTor.Nitrogen.Common.Contracts
{
    /// <summary>
    /// Application layer equivalent of <see cref="TaskContinuationOptions"/>.
    /// </summary>
    public interface ITaskContinuationListener
    {
        /// <summary>
        /// Invoked when the task successfully completes.
        /// </summary>
        void OnSuccess();

        /// <summary>
        /// Invoked when an unhandled exception is thrown by the task code.
        /// </summary>
        void OnFailure();

        /// <summary>
        /// Invoked when the task gets cancelled.
        /// </summary>
        void OnCancellation();
    }
}
