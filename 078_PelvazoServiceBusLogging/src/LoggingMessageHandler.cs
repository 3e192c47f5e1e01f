/*
 * Serves as the base for the logging wrappers. It holds the logger and the wrapped handler, writes
 * debug and error entries with the message attached as a Message context property, and supplies
 * the names used in the templates.
 */
using System;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Logging
{
    internal abstract class LoggingMessageHandler<T>
    {
        private readonly ILogger _log;
        private readonly INamedMessageHandler _namedHandler;
        private readonly string _handlerTypeName;

        protected LoggingMessageHandler(ILogger log, object innerHandler)
        {
            _log = log;
            _namedHandler = innerHandler as INamedMessageHandler;
            // innerHandler must be non-null; its runtime class name is the fallback handler name.
            _handlerTypeName = innerHandler.GetType().Name;
        }

        protected void Log(object message, string template, params object[] propertyValues)
        {
            _log.ForContext("Message", message, true).Debug(template, propertyValues);
        }

        protected void LogError(Exception exception, object message, string template, params object[] propertyValues)
        {
            _log.ForContext("Message", message, true).Error(exception, template, propertyValues);
        }

        protected string HandlerType => HandlerName() ?? _handlerTypeName;

        /// <summary>
        /// An exception from the HandlerName getter is discarded and yields null, so HandlerType
        /// falls back to the class name; the name is read on every use and is not cached.
        /// </summary>
        private string HandlerName()
        {
            try
            {
                return _namedHandler?.HandlerName;
            }
            catch
            {
            }

            return null;
        }

        protected static string MessageType => typeof(T).Name;
    }
}
