using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace Talrono.FX.Diagnostics
{
    /// <summary>
    /// Defines a log sink, the destination of log events.
    /// </summary>
    public interface ILogSink
    {
        /// <summary>
        /// Emits a log event.
        /// </summary>
        void EmitEvent(ILog source, LogEvent logEvent);

        /// <summary>
        /// Asynchronously emits a log event.
        /// </summary>
        Task EmitEventAsync(ILog source, LogEvent logEvent, CancellationToken cancellationToken);

        /// <summary>
        /// Flushes the sink.
        /// </summary>
        void Flush();

        /// <summary>
        /// Asynchronously flushes the sink.
        /// </summary>
        Task FlushAsync(CancellationToken cancellationToken);
    }
}
