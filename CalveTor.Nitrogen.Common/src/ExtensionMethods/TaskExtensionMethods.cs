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
        /// Awaits the task without letting its failure escape, and runs the callback of how it
        /// ended; a fault is logged first.
        /// </summary>
        public static async Task ContinueWithSafely(this Task task, Action onFail, Action onOk, Action onCancel = null, List<LoggerAnnotation> annotations = null, [CallerMemberName] string methodName = null)
        {
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                onCancel?.Invoke();
                return;
            }
            catch (Exception ex)
            {
                Logger.LogException($"Task failed in {methodName}", ex, annotations);
                onFail?.Invoke();
                return;
            }

            onOk?.Invoke();
        }

        /// <summary>
        /// As above, handing the task's result to the callback; a failed or cancelled task hands
        /// on the default value.
        /// </summary>
        public static async Task ContinueWithSafely<T>(this Task<T> task, Action<T> onFail, Action<T> onOk, Action<T> onCancel = null, List<LoggerAnnotation> annotations = null, [CallerMemberName] string methodName = null)
        {
            T result;
            try
            {
                result = await task.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                onCancel?.Invoke(default(T));
                return;
            }
            catch (Exception ex)
            {
                Logger.LogException($"Task failed in {methodName}", ex, annotations);
                onFail?.Invoke(default(T));
                return;
            }

            onOk?.Invoke(result);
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
