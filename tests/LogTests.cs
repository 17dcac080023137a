/*
 * Tests LogBase's level filter and its sync and async entry points through a log that records
 * events in a list. Also tests LogSink's static default slot: Default starts as Null, DefaultView
 * forwards to whatever Default is at call time, and assigning null or DefaultView throws. The sink
 * test changes that shared static, so it puts Null back in a finally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Talrono.FX.Diagnostics;
using Xunit;

public class LogTests
{
    sealed class ListLog : LogBase
    {
        public readonly List<LogEvent> Events = new List<LogEvent>();
        public override string Name { get; set; } = "test";
        /// <summary>
        /// TraceEventType rises from Critical (1) through Error (2) and Warning (4) to Verbose
        /// (16), so this keeps the first three and drops Information and Verbose.
        /// </summary>
        public override bool IsEnabled(TraceEventType eventType) => eventType <= TraceEventType.Warning;
        protected override void EventCore(LogEvent logEvent) => Events.Add(logEvent);
    }

    sealed class ListSink : LogSink
    {
        public readonly List<LogEvent> Events = new List<LogEvent>();
        public override void EmitEvent(ILog source, LogEvent logEvent) => Events.Add(logEvent);
    }

    [Fact]
    public async Task Log_DropsDisabledLevels_AndRoutesTheOthersSyncAndAsync()
    {
        var log = new ListLog();
        var error = new InvalidOperationException();

        log.Verbose("dropped");
        // Both verbose calls must leave nothing, which Assert.Collection checks by expecting
        // exactly two events.
        await log.VerboseAsync("dropped too");
        log.Warning("w {0}", 1);
        await log.ErrorAsync(error, "e");

        // The Warning event keeps its format argument 1 in Arguments, and the Error event keeps
        // the same exception object.
        Assert.Collection(log.Events,
            e => { Assert.Equal(TraceEventType.Warning, e.EventType); Assert.Equal(new object[] { 1 }, e.Arguments); },
            e => { Assert.Equal(TraceEventType.Error, e.EventType); Assert.Same(error, e.Exception); });
    }

    [Fact]
    public async Task Log_AsyncWithCancelledToken_IsCancelled()
    {
        var log = new ListLog();
        // The token is cancelled from the start, so the call throws and EventCore is never
        // reached.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => log.WarningAsync(new CancellationToken(true), "w"));
        Assert.Empty(log.Events);
    }

    [Fact]
    public void DefaultSink_RefusesNullAndDefaultView_AndDefaultViewForwardsToTheCurrentDefault()
    {
        Assert.Same(LogSink.Null, LogSink.Default);
        Assert.True(LogSink.IsEffectivelyNull(LogSink.DefaultView));
        Assert.Throws<ArgumentNullException>(() => LogSink.Default = null);
        // The view forwards to the current Default, so making the view the Default is refused.
        Assert.Throws<InvalidOperationException>(() => LogSink.Default = LogSink.DefaultView);

        var sink = new ListSink();
        var logEvent = new LogEvent { Message = "m" };
        LogSink.Default = sink;
        try
        {
            LogSink.DefaultView.EmitEvent(new ListLog(), logEvent);
            // Events sent to Null must not reach the sink, so Single finds only the event sent
            // through the view.
            LogSink.Null.EmitEvent(new ListLog(), new LogEvent());
            Assert.Same(logEvent, Assert.Single(sink.Events));
            Assert.False(LogSink.IsEffectivelyNull(LogSink.DefaultView));
        }
        finally
        {
            // Restored in finally even when an assertion fails, so later tests see Null again.
            LogSink.Default = LogSink.Null;
        }
    }
}
