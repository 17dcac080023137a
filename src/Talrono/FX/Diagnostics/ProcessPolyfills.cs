using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Talrono.FX.Diagnostics
{
    /// <summary>
    /// Process members that .NET Framework lacks.
    /// </summary>
    public static class ProcessPolyfills
    {
        /// <summary>
        /// Waits for the process to exit, or throws when the token is cancelled first.
        /// </summary>
        public static async Task WaitForExitAsync(this Process process, CancellationToken cancellationToken = default)
        {
            var exited = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            process.EnableRaisingEvents = true;
            process.Exited += (sender, e) => exited.TrySetResult(true);
            if (process.HasExited)
                exited.TrySetResult(true);

            using (cancellationToken.Register(() => exited.TrySetCanceled(cancellationToken)))
                await exited.Task.ConfigureAwait(false);

            // Lets redirected output that is read asynchronously reach its end.
            process.WaitForExit();
        }
    }
}
