/*
 * Writes WampSharp log calls to Serilog after shifting each level one step down. It drops entries
 * that land at Debug or below unless the WampSharp debug switch is on. Entries that carry an
 * exception are written at Warning whatever their level.
 */
using System;
using System.Linq.Expressions;

using Serilog;
using WampSharp.Logging;
using Pelvazo.Attributes;
using Autofac.AttributeExtensions;
using Pelvazo.ServiceBus.Api;
using GarmeFen.Core;
using Serilog.Events;

namespace GarmeFen.Portal.Helpers.ServiceBus
{
    public class WampSharpLogger : IWampSharpLogger
    {
        public WampSharpLogger(ILogger pelvazoLogger)
        {
            _logger = pelvazoLogger;
        }

        public bool Log(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
        {
            var translatedLevel = TranslateLevel(logLevel);

            // A null message or a filtered level returns true without evaluating messageFunc. With
            // the switch off, Info, Debug, Trace and unknown levels translate to Debug or Verbose
            // and are dropped.
            if (messageFunc == null || ((translatedLevel <= LogEventLevel.Debug) && !CoreSwitch.EnableWampSharpDebugLogging.Enabled))
            {
                return true;
            }

            if (exception != null)
                LogException(messageFunc, exception, formatParameters);
            else
                LogMessage(translatedLevel, messageFunc, formatParameters);

            return true;
        }

        private static LogEventLevel TranslateLevel(LogLevel logLevel)
        {
            // Mapping: Fatal stays Fatal, Error becomes Warning, Warn becomes Information, Info
            // becomes Debug, and Debug, Trace or anything else becomes Verbose.
            switch (logLevel)
            {
                case LogLevel.Fatal:

                    return LogEventLevel.Fatal;
                case LogLevel.Error:

                    return LogEventLevel.Warning;
                case LogLevel.Warn:

                    return LogEventLevel.Information;
                case LogLevel.Info:
                    
                    return LogEventLevel.Debug;
                case LogLevel.Debug:
                case LogLevel.Trace:
                    
                    return LogEventLevel.Verbose;
                default:

                    return LogEventLevel.Verbose;
            }
        }

        private void LogMessage(LogEventLevel translatedLevel, Func<string> messageFunc, object[] formatParameters)
        {
            // The message is used as a Serilog template, with formatParameters filling its holes.
            _logger.Write(translatedLevel, messageFunc.Invoke(), formatParameters);
        }

        private void LogException(Func<string> messageFunc, Exception exception, object[] formatParams)
        {
            // Always Warning: a Fatal entry with an exception is also written at Warning.
            _logger.Warning(exception, messageFunc.Invoke(), formatParams);
        }

        private readonly ILogger _logger;

    }
}
