/*
 * Wraps another Serilog sink and forwards each event after replacing its level with the one
 * returned by a caller-supplied function. WriteLevelMapped applies the wrapper to every sink
 * configured inside its writeTo callback.
 */
using System;
using System.Linq;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace GarmeFen.Portal.Helpers.Logging
{
    public class LogLevelMapper : ILogEventSink, IDisposable
    {
        private ILogEventSink innerSink;
        private Func<LogEvent, LogEventLevel> map;

        public LogLevelMapper(ILogEventSink innerSink, Func<LogEvent, LogEventLevel> map)
        {
            this.innerSink = innerSink;
            this.map = map;
        }

        public void Emit(LogEvent logEvent)
        {
            var level = map(logEvent);
            // The event is rebuilt only when the mapped level differs; otherwise the same instance
            // is forwarded unchanged.
            LogEvent adjustedEvent = level == logEvent.Level ? logEvent : AdjustedLogEvent(logEvent, level);
            innerSink.Emit(adjustedEvent);
        }

        /// <summary>
        /// LogEvent is immutable, so the copy reuses the timestamp, exception, template and
        /// properties, and passes trace and span ids only when both are present.
        /// </summary>
        private static LogEvent AdjustedLogEvent(LogEvent original, LogEventLevel level) => original?.TraceId is { } traceId && original.SpanId is { } spanId
            ? new LogEvent(original.Timestamp, level, original.Exception, original.MessageTemplate, original.Properties.Select(kvp => new LogEventProperty(kvp.Key, kvp.Value)), traceId, spanId)
            : new LogEvent(original.Timestamp, level, original.Exception, original.MessageTemplate, original.Properties.Select(kvp => new LogEventProperty(kvp.Key, kvp.Value)));

        public void Dispose()
        {
            // Disposing the wrapper disposes the wrapped sink when that sink is disposable.
            if (innerSink is IDisposable d)
            {
                d.Dispose();
            }
        }
    }

    /// <summary>
    /// Helpers for setting up the Serilog configuration
    /// </summary>
    internal static class LogLevelMapperExtensions
    {
        public static LoggerConfiguration WriteLevelMapped(this LoggerConfiguration config,
            Action<LoggerSinkConfiguration> writeTo, Func<LogEvent, LogEventLevel> map)
        {
            return config.WriteTo.Sink(LoggerSinkConfiguration.Wrap(
                sink => new LogLevelMapper(sink, map), writeTo));
        }
    }
}
