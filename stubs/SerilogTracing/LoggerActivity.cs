// Small working replacement for SerilogTracing (not served), written from this code base's callers: StartActivity
// on an ILogger gives an activity; AddProperty attaches properties; Complete (or Dispose, which completes at
// Information) writes the activity's message template as one event with its properties and "Elapsed" (milliseconds).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Serilog;
using Serilog.Events;

namespace SerilogTracing
{
    public static class LoggerTracingExtensions
    {
        public static LoggerActivity StartActivity(this ILogger logger, string messageTemplate, params object[] propertyValues) =>
            new LoggerActivity(logger, messageTemplate, propertyValues);
    }

    public sealed class LoggerActivity : IDisposable
    {
        private readonly ILogger _logger;
        private readonly string _messageTemplate;
        private readonly object[] _propertyValues;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
        private readonly List<KeyValuePair<string, object>> _properties = new List<KeyValuePair<string, object>>();
        private bool _completed;

        internal LoggerActivity(ILogger logger, string messageTemplate, object[] propertyValues)
        {
            _logger = logger;
            _messageTemplate = messageTemplate;
            _propertyValues = propertyValues;
        }

        public void AddProperty(string propertyName, object value, bool destructureObjects = false) =>
            _properties.Add(new KeyValuePair<string, object>(propertyName, value));

        /// <summary>Writes the activity once; later calls do nothing.</summary>
        public void Complete(LogEventLevel? level = null, Exception exception = null)
        {
            if (_completed)
            {
                return;
            }
            _completed = true;
            var logger = _logger.ForContext("Elapsed", _stopwatch.Elapsed.TotalMilliseconds);
            foreach (var property in _properties)
            {
                logger = logger.ForContext(property.Key, property.Value);
            }
            logger.Write(level ?? LogEventLevel.Information, exception, _messageTemplate, _propertyValues);
        }

        public void Dispose() => Complete();
    }
}
