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
    /// Provides a base for logs.
    /// </summary>
    /// <remarks>
    /// This class extends the base <see cref="ILog"/> interface by adding a
    /// richer variety of event logging methods.
    /// </remarks>
    public abstract class LogBase : DisposableBase, ILog
    {
        /// <inheritdoc/>
        public abstract string Name { get; set; }

        /// <summary>
        /// Determines whether the specified event type is enabled for this log.
        /// </summary>
        /// <returns>
        /// A value indicating whether the specified event type is enabled for this log.
        /// </returns>
        /// <param name="eventType">A log event type.</param>
        public abstract bool IsEnabled(TraceEventType eventType);

        #region Verbose

        /// <summary>
        /// Determines whether the <see cref="TraceEventType.Verbose"/> level is enabled for this log.
        /// </summary>
        /// <returns>
        /// A value indicating whether the <see cref="TraceEventType.Verbose"/> level is enabled for this log.
        /// </returns>
        public bool IsVerboseEnabled => IsEnabled(TraceEventType.Verbose);

        /// <summary>
        /// Logs a verbose event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        public void Verbose(string message) =>
            PostEvent(CreateEvent(TraceEventType.Verbose, message ?? throw new ArgumentNullException(nameof(message))));

        /// <summary>
        /// Asynchronously logs a verbose event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        public Task VerboseAsync(string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Verbose, message ?? throw new ArgumentNullException(nameof(message))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a verbose event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        public Task VerboseAsync(CancellationToken cancellationToken, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Verbose, message ?? throw new ArgumentNullException(nameof(message))),
                cancellationToken);


        /// <summary>
        /// Logs a formatted verbose event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Verbose(string format, params object[] args) =>
            PostEvent(CreateEvent(TraceEventType.Verbose, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))));

        /// <summary>
        /// Asynchronously logs a formatted verbose event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task VerboseAsync(string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Verbose, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a formatted verbose event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task VerboseAsync(CancellationToken cancellationToken, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Verbose, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))),
                cancellationToken);

        /// <summary>
        /// Logs a verbose event, along with an exception and the message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Verbose(Exception exception, string message) =>
            PostEvent(CreateEvent(TraceEventType.Verbose, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))));

        /// <summary>
        /// Asynchronously logs a verbose event, along with an exception and the message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task VerboseAsync(Exception exception, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Verbose, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a verbose event, along with an exception and the message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task VerboseAsync(CancellationToken cancellationToken, Exception exception, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Verbose, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))),
                cancellationToken);

        /// <summary>
        /// Logs a formatted verbose event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Verbose(Exception exception, string format, params object[] args) =>
            PostEvent(CreateEvent(TraceEventType.Verbose, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))));

        /// <summary>
        /// Asynchronously logs a formatted verbose event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task VerboseAsync(Exception exception, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Verbose, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a formatted verbose event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task VerboseAsync(CancellationToken cancellationToken, Exception exception, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Verbose, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))),
                cancellationToken);

        #endregion

        #region Information
        
        /// <summary>
        /// Determines whether the <see cref="TraceEventType.Information"/> level is enabled for this log.
        /// </summary>
        /// <returns>
        /// A value indicating whether the <see cref="TraceEventType.Information"/> level is enabled for this log.
        /// </returns>
        public bool IsInformationEnabled => IsEnabled(TraceEventType.Information);

        /// <summary>
        /// Logs an informational event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Information(string message) =>
            PostEvent(CreateEvent(TraceEventType.Information, message ?? throw new ArgumentNullException(nameof(message))));

        /// <summary>
        /// Asynchronously logs an informational event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task InformationAsync(string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Information, message ?? throw new ArgumentNullException(nameof(message))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs an informational event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task InformationAsync(CancellationToken cancellationToken, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Information, message ?? throw new ArgumentNullException(nameof(message))),
                cancellationToken);

        /// <summary>
        /// Logs a formatted informational event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Information(string format, params object[] args) =>
            PostEvent(CreateEvent(TraceEventType.Information, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))));

        /// <summary>
        /// Asynchronously logs a formatted informational event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task InformationAsync(string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Information, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a formatted informational event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task InformationAsync(CancellationToken cancellationToken, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Information, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))),
                cancellationToken);

        /// <summary>
        /// Logs an informational event, along with the exception and the message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Information(Exception exception, string message) =>
            PostEvent(CreateEvent(TraceEventType.Information, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))));

        /// <summary>
        /// Asynchronously logs an informational event, along with the exception and the message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task InformationAsync(Exception exception, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Information, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs an informational event, along with the exception and the message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task InformationAsync(CancellationToken cancellationToken, Exception exception, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Information, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))),
                cancellationToken);

        /// <summary>
        /// Logs a formatted informational event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Information(Exception exception, string format, params object[] args) =>
            PostEvent(CreateEvent(TraceEventType.Information, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))));

        /// <summary>
        /// Asynchronously logs a formatted informational event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task InformationAsync(Exception exception, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Information, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a formatted informational event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task InformationAsync(CancellationToken cancellationToken, Exception exception, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Information, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))),
                cancellationToken);

        #endregion

        #region Warning

        /// <summary>
        /// Determines whether the <see cref="TraceEventType.Warning"/> level is enabled for this log.
        /// </summary>
        /// <returns>
        /// A value indicating whether the <see cref="TraceEventType.Warning"/> level is enabled for this log.
        /// </returns>
        public bool IsWarningEnabled => IsEnabled(TraceEventType.Warning);

        /// <summary>
        /// Logs a warning event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Warning(string message) =>
            PostEvent(CreateEvent(TraceEventType.Warning, message ?? throw new ArgumentNullException(nameof(message))));

        /// <summary>
        /// Asynchronously logs a warning event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task WarningAsync(string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Warning, message ?? throw new ArgumentNullException(nameof(message))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a warning event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task WarningAsync(CancellationToken cancellationToken, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Warning, message ?? throw new ArgumentNullException(nameof(message))),
                cancellationToken);

        /// <summary>
        /// Logs a formatted warning event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Warning(string format, params object[] args) =>
            PostEvent(CreateEvent(TraceEventType.Warning, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))));

        /// <summary>
        /// Asynchronously logs a formatted warning event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task WarningAsync(string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Warning, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a formatted warning event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task WarningAsync(CancellationToken cancellationToken, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Warning, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))),
                cancellationToken);

        /// <summary>
        /// Logs a warning event, along with an exception and a message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Warning(Exception exception, string message) =>
            PostEvent(CreateEvent(TraceEventType.Warning, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))));

        /// <summary>
        /// Asynchronously logs a warning event, along with an exception and a message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task WarningAsync(Exception exception, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Warning, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a warning event, along with an exception and a message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task WarningAsync(CancellationToken cancellationToken, Exception exception, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Warning, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))),
                cancellationToken);

        /// <summary>
        /// Logs a formatted warning event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Warning(Exception exception, string format, params object[] args) =>
            PostEvent(CreateEvent(TraceEventType.Warning, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))));

        /// <summary>
        /// Asynchronously logs a formatted warning event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task WarningAsync(Exception exception, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Warning, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))),
                CancellationToken.None);
    
        /// <summary>
        /// Asynchronously logs a formatted warning event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task WarningAsync(CancellationToken cancellationToken, Exception exception, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Warning, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))),
                cancellationToken);

        #endregion

        #region Error

        /// <summary>
        /// Determines whether the <see cref="TraceEventType.Error"/> level is enabled for this log.
        /// </summary>
        /// <returns>
        /// A value indicating whether the <see cref="TraceEventType.Error"/> level is enabled for this log.
        /// </returns>
        public bool IsErrorEnabled => IsEnabled(TraceEventType.Error);

        /// <summary>
        /// Logs an error event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Error(string message) =>
            PostEvent(CreateEvent(TraceEventType.Error, message ?? throw new ArgumentNullException(nameof(message))));

        /// <summary>
        /// Asynchronously logs an error event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task ErrorAsync(string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Error, message ?? throw new ArgumentNullException(nameof(message))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs an error event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task ErrorAsync(CancellationToken cancellationToken, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Error, message ?? throw new ArgumentNullException(nameof(message))),
                cancellationToken);

        /// <summary>
        /// Logs a formatted error event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Error(string format, params object[] args) =>
            PostEvent(CreateEvent(TraceEventType.Error, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))));

        /// <summary>
        /// Asynchronously logs a formatted error event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task ErrorAsync(string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Error, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))),
                CancellationToken.None);
    
        /// <summary>
        /// Asynchronously logs a formatted error event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task ErrorAsync(CancellationToken cancellationToken, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Error, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))),
                cancellationToken);

        /// <summary>
        /// Logs an error event, along with an exception and a message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Error(Exception exception, string message) =>
            PostEvent(CreateEvent(TraceEventType.Error, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))));

        /// <summary>
        /// Asynchronously logs an error event, along with an exception and a message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task ErrorAsync(Exception exception, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Error, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs an error event, along with an exception and a message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task ErrorAsync(CancellationToken cancellationToken, Exception exception, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Error, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))),
                cancellationToken);

        /// <summary>
        /// Logs a formatted error event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Error(Exception exception, string format, params object[] args) =>
            PostEvent(CreateEvent(TraceEventType.Error, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))));

        /// <summary>
        /// Asynchronously logs a formatted error event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task ErrorAsync(Exception exception, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Error, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a formatted error event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task ErrorAsync(CancellationToken cancellationToken, Exception exception, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Error, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))),
                cancellationToken);

        #endregion

        #region Critical

        /// <summary>
        /// Determines whether the <see cref="TraceEventType.Critical"/> level is enabled for this log.
        /// </summary>
        /// <returns>
        /// A value indicating whether the <see cref="TraceEventType.Critical"/> level is enabled for this log.
        /// </returns>
        public bool IsCriticalEnabled => IsEnabled(TraceEventType.Critical);

        /// <summary>
        /// Logs a critical event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Critical(string message) =>
            PostEvent(CreateEvent(TraceEventType.Critical, message ?? throw new ArgumentNullException(nameof(message))));

        /// <summary>
        /// Asynchronously logs a critical event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task CriticalAsync(string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Critical, message ?? throw new ArgumentNullException(nameof(message))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a critical event.
        /// </summary>
        /// <param name="message">A text message to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task CriticalAsync(CancellationToken cancellationToken, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Critical, message ?? throw new ArgumentNullException(nameof(message))),
                cancellationToken);

        /// <summary>
        /// Logs a formatted critical event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Critical(string format, params object[] args) =>
            PostEvent(CreateEvent(TraceEventType.Critical, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))));

        /// <summary>
        /// Asynchronously logs a formatted critical event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task CriticalAsync(string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Critical, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a formatted critical event.
        /// </summary>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task CriticalAsync(CancellationToken cancellationToken, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Critical, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args))),
                cancellationToken);

        /// <summary>
        /// Logs a critical event, along with an exception and a message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Critical(Exception exception, string message) =>
            PostEvent(CreateEvent(TraceEventType.Critical, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))));

        /// <summary>
        /// Asynchronously logs a critical event, along with an exception and a message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task CriticalAsync(Exception exception, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Critical, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a critical event, along with an exception and a message to log.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="message">A text message to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task CriticalAsync(CancellationToken cancellationToken, Exception exception, string message) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Critical, message ?? throw new ArgumentNullException(nameof(message)), exception: exception ?? throw new ArgumentNullException(nameof(exception))),
                cancellationToken);

        /// <summary>
        /// Logs a formatted critical event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public void Critical(Exception exception, string format, params object[] args) =>
            PostEvent(CreateEvent(TraceEventType.Critical, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))));

        /// <summary>
        /// Asynchronously logs a formatted critical event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task CriticalAsync(Exception exception, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Critical, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))),
                CancellationToken.None);

        /// <summary>
        /// Asynchronously logs a formatted critical event, along with an exception and a format.
        /// </summary>
        /// <param name="exception">An exception to log.</param>
        /// <param name="format">A text format to log.</param>
        /// <param name="args">An array of objects to log.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task CriticalAsync(CancellationToken cancellationToken, Exception exception, string format, params object[] args) =>
            PostEventAsync(
                CreateEvent(TraceEventType.Critical, format ?? throw new ArgumentNullException(nameof(format)), args ?? throw new ArgumentNullException(nameof(args)), exception ?? throw new ArgumentNullException(nameof(exception))),
                cancellationToken);

        #endregion

        #region Event posting

        /// <summary>
        /// Builds a log event.
        /// </summary>
        /// <param name="eventType">A type of event.</param>
        /// <param name="message">A text message to log.</param>
        /// <param name="args">An array of objects to log.</param>
        /// <param name="exception">An exception to log.</param>
        /// <returns>
        /// A built log event or a null reference if the specified event type is not enabled.
        /// </returns>
        protected virtual LogEvent? CreateEvent(TraceEventType eventType, string message, object[]? args = null, Exception? exception = null)
        {
            // Arguments have already been null-checked by the time this runs, because the public
            // overloads evaluate their throw expressions before calling in. A null message,
            // format, args or exception therefore throws even when the level is disabled. The
            // level check comes before anything is allocated or timestamped, so a disabled event
            // costs only the IsEnabled call. An override must keep returning null for disabled
            // levels. PostEvent and PostEventAsync forward every non-null result, so an override
            // that skips this check would send disabled events to EventCore.
            if (!IsEnabled(eventType))
                return null;

            // The timestamp is taken here, on the caller's thread, before any asynchronous
            // dispatch. An event logged through an Async overload therefore carries the time of
            // the call, not the time the sink processes it. Arguments is null for events built by
            // the message-only overloads, despite the non-nullable property type, and the
            // null-forgiving operator hides that from the compiler. It is a non-null array,
            // possibly empty, for the format overloads. Exception is null unless an exception
            // overload supplied one.
            return new LogEvent
            {
                Timestamp = DateTimeOffset.Now,
                EventType = eventType,
                Message = message,
                Arguments = args!,
                Exception = exception
            };
        }

        /// <summary>
        /// A null event means CreateEvent found the level disabled, and it is dropped without any
        /// error. Events passed straight to the public Event or EventAsync methods never pass
        /// through IsEnabled, so filtering by level only happens on the Verbose, Information,
        /// Warning, Error and Critical paths.
        /// </summary>
        void PostEvent(LogEvent? logEvent)
        {
            // Routing through Event rather than EventCore keeps one entry point for every
            // synchronously logged event, whether it was built here or supplied by a caller.
            if (logEvent is not null)
                Event(logEvent);
        }

        /// <summary>
        /// The Async overloads that call this are not async methods. A null argument therefore
        /// throws directly from the call rather than being stored in the returned task, and
        /// CreateEvent, including its timestamp, always runs synchronously before this method is
        /// reached. The cancellation token is only observed when an event is actually dispatched.
        /// </summary>
        Task PostEventAsync(LogEvent? logEvent, CancellationToken cancellationToken)
        {
            // Disabled events return Empty.Task instead of dispatching, so callers still get a
            // Task to await. The token is not passed anywhere on this path. Enabled events go
            // through the public EventAsync, which re-checks for null and reaches EventCoreAsync.
            // By default EventCoreAsync hands the synchronous EventCore to
            // TaskBridge.ExecuteAsync, so a derived class that only implements EventCore handles
            // both paths with the same code.
            if (logEvent is not null)
                return EventAsync(logEvent, cancellationToken);
            else
                return Empty.Task;
        }

        #endregion

        #region Event sink pattern for .NET

        /// <inheritdoc/>
        public void Event(LogEvent logEvent) =>
            EventCore(logEvent ?? throw new ArgumentNullException(nameof(logEvent)));

        /// <inheritdoc/>
        public Task EventAsync(LogEvent logEvent) =>
            EventAsync(logEvent, CancellationToken.None);

        /// <inheritdoc/>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        public Task EventAsync(LogEvent logEvent, CancellationToken cancellationToken) =>
            EventCoreAsync(logEvent ?? throw new ArgumentNullException(nameof(logEvent)), cancellationToken);

        /// <summary>
        /// Logs an event.
        /// </summary>
        /// <param name="logEvent">A log event.</param>
        protected abstract void EventCore(LogEvent logEvent);

        /// <summary>
        /// Asynchronously logs an event.
        /// </summary>
        /// <param name="logEvent">A log event.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        [SuppressMessage("Design", "CA1062: Validate arguments of public methods")]
        protected virtual Task EventCoreAsync(LogEvent logEvent, CancellationToken cancellationToken) =>
            TaskBridge.ExecuteAsync(() => EventCore(logEvent), cancellationToken);

        #endregion

        #region Flush

        /// <inheritdoc/>
        public virtual void Flush()
        {
        }

        /// <inheritdoc/>
        public Task FlushAsync() =>
            FlushAsync(CancellationToken.None);

        /// <inheritdoc/>
        public virtual Task FlushAsync(CancellationToken cancellationToken) =>
            TaskBridge.ExecuteAsync(Flush, cancellationToken);
        
        #endregion
    }
}
