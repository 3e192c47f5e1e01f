using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Serilog.Context;

namespace Pelvazo.Logging
{
    /// <summary>
    /// Properties collected for a logging scope. <see cref="Scope"/> opens it: until the result is disposed, every
    /// event written on this thread's logical call context carries the properties.
    /// </summary>
    public sealed class LoggingScope
    {
        private readonly IReadOnlyList<KeyValuePair<string, object>> _properties;

        private LoggingScope(ILogger logger, IReadOnlyList<KeyValuePair<string, object>> properties)
        {
            Logger = logger;
            _properties = properties;
        }

        public ILogger Logger { get; }

        public static LoggingScope ForScopeContext(ILogger logger, string propertyName, object value)
            => new LoggingScope(logger, new[] { new KeyValuePair<string, object>(propertyName, value) });

        public LoggingScope ForScopeContext(string propertyName, object value)
            => new LoggingScope(Logger, _properties.Concat(new[] { new KeyValuePair<string, object>(propertyName, value) }).ToList());

        public IDisposable Scope()
        {
            var pushed = new Stack<IDisposable>();
            foreach (var property in _properties)
                pushed.Push(LogContext.PushProperty(property.Key, property.Value, destructureObjects: true));
            return new DisposeAction(() =>
            {
                while (pushed.Count > 0)
                    pushed.Pop().Dispose();
            });
        }
    }
}
