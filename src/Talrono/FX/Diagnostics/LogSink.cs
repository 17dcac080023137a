using Talrono.FX.ComponentModel;
using Talrono.FX.Threading.Tasks;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace Talrono.FX.Diagnostics
{
    /// <summary>
    /// Provides a base for log sinks.
    /// </summary>
    public abstract class LogSink : DisposableBase, ILogSink
    {
        /// <inheritdoc/>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods")]
        public abstract void EmitEvent(ILog source, LogEvent logEvent);

        /// <summary>
        /// Initializes a new <see cref="LogSink"/> instance.
        /// </summary>
        protected LogSink()
        {
        }

        /// <summary>
        /// Gets a sink that has no effect.
        /// </summary>
        public static ILogSink Null => NullLogSink.Instance;

        /// <summary>
        /// Determines whether the object has no effect.
        /// </summary>
        public static bool IsNull(ILogSink logSink) => logSink is NullLogSink;

        /// <summary>
        /// Determines whether the object has no effect.
        /// </summary>
        public static bool IsEffectivelyNull(ILogSink logSink) =>
            IsNull(logSink) ||
            (IsDefaultView(logSink) && IsNull(Default));

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static ILogSink? s_Default;

        /// <summary>
        /// A global log sink that the default log by default routes its events to.
        /// </summary>
        /// <remarks>
        /// It is guaranteed that a value of this property is always non-null.
        /// </remarks>
        public static ILogSink Default
        {
            // The field stays null until first read and is then filled with Null, so this getter
            // never returns null.
            get => s_Default ?? (s_Default = Null);
            set
            {
                // Null is refused to keep the non-null guarantee. Assign Null to silence output.
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                // DefaultView is documented as backed by Default, so storing it here would make
                // Default forward to itself. That assignment is refused.
                if (value == DefaultView)
                    throw new InvalidOperationException(nameof(value));
                // This replaces the sink for every log routed through Default, with no locking.
                s_Default = value;
            }
        }

        /// <summary>
        /// Gets the default implementation of a log sink.
        /// </summary>
        /// <remarks>
        /// It's backed by the <see cref="Default"/> log sink.
        /// </remarks>
        public static ILogSink DefaultView => DefaultLogSinkView.GetInstance();

        /// <summary>
        /// Determines whether the object is an implementation of a log sink that routes output to the <see cref="Default"/> log sink.
        /// </summary>
        public static bool IsDefaultView(ILogSink logSink) => logSink is DefaultLogSinkView;

        #region Event emit

        /// <inheritdoc/>
        public virtual Task EmitEventAsync(ILog source, LogEvent logEvent, CancellationToken cancellationToken) =>
            TaskBridge.ExecuteAsync(() => EmitEvent(source, logEvent), cancellationToken);

        #endregion

        #region Flush

        /// <inheritdoc/>
        public virtual void Flush()
        {
        }

        /// <inheritdoc/>
        public virtual Task FlushAsync(CancellationToken cancellationToken) =>
            TaskBridge.ExecuteAsync(Flush, cancellationToken);
            
        #endregion
    }
}
