using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Diagnostic;

namespace CalveTor.Nitrogen.Common.ExtensionMethods
{
    public static class TaskExtensionMethods
    {
        /// <summary>
        /// Awaits the task without letting its failure escape: a fault is logged, and the listener
        /// (when given) hears how the task ended.
        /// </summary>
        public static async Task ContinueWithSafely(this Task task, ITaskContinuationListener listener = null, List<LoggerAnnotation> annotations = null, [CallerMemberName] string methodName = null)
        {
            try
            {
                await task.ConfigureAwait(false);
                listener?.OnSuccess();
            }
            catch (OperationCanceledException)
            {
                listener?.OnCancellation();
            }
            catch (Exception ex)
            {
                Logger.LogException($"Task failed in {methodName}", ex, annotations);
                listener?.OnFailure();
            }
        }

        /// <summary>
        /// Runs the action when the task ends faulted or cancelled.
        /// </summary>
        public static Task OnFaultedOrCancelled(this Task task, Action<Task> action)
        {
            task.ContinueWith(action, TaskContinuationOptions.NotOnRanToCompletion);
            return task;
        }
    }
}
