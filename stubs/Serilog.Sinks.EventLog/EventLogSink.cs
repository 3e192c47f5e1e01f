// Stand-in for Serilog.Sinks.EventLog (not served here): the called member only, WriteTo.EventLog(source), writing the
// rendered event (and its exception) to the host's event log under the given source. A host without an event log
// (Mono's default on Unix) takes the entries without keeping them; a failing write never fails the log call.
using System;
using System.Diagnostics;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Serilog
{
    public static class EventLogLoggerConfigurationExtensions
    {
        public static LoggerConfiguration EventLog(this LoggerSinkConfiguration loggerConfiguration, string source,
                                                   LogEventLevel restrictedToMinimumLevel = LevelAlias.Minimum)
            => loggerConfiguration.Sink(new EventLogSink(source), restrictedToMinimumLevel);
    }

    internal sealed class EventLogSink(string source) : ILogEventSink
    {
        public void Emit(LogEvent logEvent)
        {
            string message = logEvent.RenderMessage();
            if (logEvent.Exception != null)
                message += Environment.NewLine + logEvent.Exception;
            EventLogEntryType type = logEvent.Level switch
            {
                >= LogEventLevel.Error => EventLogEntryType.Error,
                LogEventLevel.Warning => EventLogEntryType.Warning,
                _ => EventLogEntryType.Information,
            };
            try
            {
                System.Diagnostics.EventLog.WriteEntry(source, message, type);
            }
            catch (Exception)
            {
                // the host has no event log to write to
            }
        }
    }
}
