#nullable enable

namespace Talrono.FX.Diagnostics
{
    /// <summary>
    /// A log sink that has no effect.
    /// </summary>
    sealed class NullLogSink : LogSink
    {
        NullLogSink()
        {
        }

        public static NullLogSink Instance { get; } = new NullLogSink();

        public override void EmitEvent(ILog source, LogEvent logEvent)
        {
        }
    }
}
