/*
 * Adapts WampSharp logging to Serilog. Each named logger becomes a WampSharpLogger with the name
 * as SourceContext, and nested or mapped contexts become properties pushed onto Serilog's
 * LogContext.
 */
using System;
using Serilog.Context;
using Serilog;
using WampSharp.Logging;
using Pelvazo.Attributes;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers.ServiceBus
{
    public class WampSharpLogProvider : IWampSharpLogProvider
    {
        public WampSharpLogProvider(ILogger logger, IWampSharpLoggerFactory wampSharpLoggerFactory)
        {
            _logger = logger;
            _wampSharpLoggerFactory = wampSharpLoggerFactory;
        }

        private readonly ILogger _logger;
        private readonly IWampSharpLoggerFactory _wampSharpLoggerFactory;

        public Logger GetLogger(string name)
        {
            // The WampSharp name is attached as SourceContext before the factory wraps the logger.
            var loggerFactory = _wampSharpLoggerFactory.Create(_logger.ForContext("SourceContext", name));
            return new Logger(loggerFactory.Log);
        }

        public IDisposable OpenNestedContext(string message)
        {
            // The message is pushed as the NDC property without destructuring; disposing the
            // result removes it.
            return LogContext.PushProperty("NDC", message, destructureObjects: false);
        }

        public IDisposable OpenMappedContext(string key, object value, bool destructure = false)
        {
            return LogContext.PushProperty(key, value, destructure);
        }

    }
}
