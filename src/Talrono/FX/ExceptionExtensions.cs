using System;
using System.Threading;

namespace Talrono.FX
{
    /// <summary>
    /// Exception helpers.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Tells whether the exception steers the control flow (a cancellation or a thread abort)
        /// rather than reporting a failure.
        /// </summary>
        public static bool IsControlFlowException(this Exception exception) =>
            exception is OperationCanceledException || exception is ThreadAbortException;
    }
}
