/*
 * Provides one shared ILogSink that looks up LogSink.Default again on every call instead of
 * capturing it. Replacing the default sink later therefore redirects everything sent through this
 * view, including flushes. Both the synchronous and the async members forward the same way.
 */
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace Talrono.FX.Diagnostics
{
    /// <summary>
    /// A log sink that forwards every call to whatever <see cref="LogSink.Default"/> is at that moment.
    /// </summary>
    sealed class DefaultLogSinkView : ILogSink
    {
        /// <summary>
        /// The private constructor makes GetInstance the only way to reach the view.
        /// </summary>
        DefaultLogSinkView()
        {
        }

        static readonly DefaultLogSinkView s_Instance = new DefaultLogSinkView();

        public static DefaultLogSinkView GetInstance() => s_Instance;

        public void EmitEvent(ILog source, LogEvent logEvent) => LogSink.Default.EmitEvent(source, logEvent);

        public Task EmitEventAsync(ILog source, LogEvent logEvent, CancellationToken cancellationToken) =>
            LogSink.Default.EmitEventAsync(source, logEvent, cancellationToken);

        public void Flush() => LogSink.Default.Flush();

        public Task FlushAsync(CancellationToken cancellationToken) => LogSink.Default.FlushAsync(cancellationToken);
    }
}
