using System;
using System.Threading;
using System.Threading.Tasks;

namespace Talrono.FX.Threading.Tasks
{
    /// <summary>
    /// Bridges synchronous code to the task-based asynchronous pattern.
    /// </summary>
    public static class TaskBridge
    {
        /// <summary>
        /// Executes an action and returns a task that reflects its outcome.
        /// </summary>
        public static Task ExecuteAsync(Action action, CancellationToken cancellationToken)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            if (cancellationToken.IsCancellationRequested)
                return Task.FromCanceled(cancellationToken);
            try
            {
                action();
                return Empty.Task;
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                return Task.FromCanceled(cancellationToken);
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }
    }
}
