using System;
using System.Diagnostics;

namespace Talrono.FX.Diagnostics
{
    /// <summary>
    /// Encapsulates information about a log event.
    /// </summary>
    public record LogEvent
    {
        /// <summary>
        /// Initializes a new <see cref="LogEvent"/> instance.
        /// </summary>
        public LogEvent() => Message = string.Empty;

        /// <summary>
        /// Gets or sets the timestamp of a log event.
        /// </summary>
        public DateTimeOffset Timestamp { get; init; }

        /// <summary>
        /// Gets or sets the type of a log event.
        /// </summary>
        public TraceEventType EventType { get; init; }

        /// <summary>
        /// The message that is associated with this log event.
        /// </summary>
        public string Message { get; init; }

        /// <summary>
        /// An <see cref="object"/> array containing zero or more objects to format.
        /// </summary>
        public object[] Arguments { get; init; }

        /// <summary>
        /// An exception that is associated with this log event.
        /// </summary>
        public Exception Exception { get; init; }
    }
}
