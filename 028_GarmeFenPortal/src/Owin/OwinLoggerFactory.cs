/*
 * Bridges OWIN logging to Serilog. Each named OWIN logger becomes a Serilog logger with the name
 * as its source context. WriteCore formats the OWIN state into a message, maps the trace event
 * type to a Serilog level and writes the message with the event id attached. Messages or
 * exceptions containing the B2CErrorCodes user-cancellation or forgot-password codes are lowered
 * to Debug whatever their event type.
 */
using System;
using System.Diagnostics;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Owin.Authentication;
using Microsoft.Owin.Logging;
using Serilog;
using Serilog.Debugging;
using Serilog.Events;
using ILogger = Microsoft.Owin.Logging.ILogger;
using ILoggerFactory = Microsoft.Owin.Logging.ILoggerFactory;

namespace GarmeFen.Portal.Owin
{
    [SingleInstance(As = new[] { typeof(ILoggerFactory) })]
    public class OwinLoggerFactory : ILoggerFactory
    {
        private readonly Serilog.ILogger _log;

        public OwinLoggerFactory(Serilog.ILogger log)
        {
            _log = log;
        }

        public ILogger Create(string name)
        {
            return new OwinLoggerAdaptor(_log.ForContext(Serilog.Core.Constants.SourceContextPropertyName, name));
        }

        private class OwinLoggerAdaptor : ILogger
        {
            private readonly Serilog.ILogger _logger;

            internal OwinLoggerAdaptor(Serilog.ILogger logger)
            {
                _logger = logger;
            }

            public bool WriteCore(TraceEventType eventType, int eventId, object state, Exception exception, Func<object, Exception, string> formatter)
            {
                if (state == null)
                {
                    // A null state is how OWIN asks whether a level is enabled, so nothing is
                    // written and only IsEnabled is answered.
                    return _logger.IsEnabled(GetLogEventLevel(eventType, string.Empty, null));
                }

                // The formatter is given no exception, so the message holds only the formatted
                // state; the exception is attached separately in the write below.
                var message = formatter(state, null);
                var logEventLevel = GetLogEventLevel(eventType, message, exception);

                // Returning false for a disabled level skips building the ForContext logger and
                // the write.
                if (!_logger.IsEnabled(logEventLevel))
                {
                    return false;
                }

                if (exception == null)
                {
                    _logger.ForContext("eventId", eventId).Write(logEventLevel, message);
                }
                else
                {
                    _logger.ForContext("eventId", eventId).Write(logEventLevel, exception, message);
                }

                return true;
            }

            private static LogEventLevel GetLogEventLevel(TraceEventType eventType, string message, Exception exception)
            {
                // Checked before the switch so these codes always log at Debug. For example, an
                // Error event whose exception message contains UserCancellation is logged at
                // Debug. The ?? false lets a null exception pass through.
                if (message.Contains(B2CErrorCodes.UserCancellation) ||
                    message.Contains(B2CErrorCodes.ForgotPassword) ||
                    (exception?.Message.Contains(B2CErrorCodes.UserCancellation) ?? false) ||
                    (exception?.Message.Contains(B2CErrorCodes.ForgotPassword) ?? false))
                {
                    return LogEventLevel.Debug;
                }

                // Start, Stop, Suspend, Resume and Transfer all map to Debug; an undefined enum
                // value throws ArgumentOutOfRangeException out of WriteCore.
                switch (eventType)
                {
                    case TraceEventType.Critical:
                        return LogEventLevel.Fatal;
                    case TraceEventType.Error:
                        return LogEventLevel.Warning;
                    case TraceEventType.Warning:
                        return LogEventLevel.Warning;
                    case TraceEventType.Information:
                        return LogEventLevel.Information;
                    case TraceEventType.Verbose:
                        return LogEventLevel.Verbose;
                    case TraceEventType.Start:
                        return LogEventLevel.Debug;
                    case TraceEventType.Stop:
                        return LogEventLevel.Debug;
                    case TraceEventType.Suspend:
                        return LogEventLevel.Debug;
                    case TraceEventType.Resume:
                        return LogEventLevel.Debug;
                    case TraceEventType.Transfer:
                        return LogEventLevel.Debug;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(eventType));
                }
            }
        }
    }
}
