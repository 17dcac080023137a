using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace Talrono.FX.Diagnostics
{
    /// <summary>
    /// Defines a log.
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// Gets or sets the name of a log.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Logs an event.
        /// </summary>
        void Event(LogEvent logEvent);

        /// <summary>
        /// Asynchronously logs an event.
        /// </summary>
        Task EventAsync(LogEvent logEvent);

        /// <summary>
        /// Asynchronously logs an event.
        /// </summary>
        Task EventAsync(LogEvent logEvent, CancellationToken cancellationToken);

        /// <summary>
        /// Flushes the log.
        /// </summary>
        void Flush();

        /// <summary>
        /// Asynchronously flushes the log.
        /// </summary>
        Task FlushAsync();

        /// <summary>
        /// Asynchronously flushes the log.
        /// </summary>
        Task FlushAsync(CancellationToken cancellationToken);
    }
}
