/*
 * Adapts CacheManager's logging to Serilog. The factory makes a child logger tagged with the
 * category and hands it to a private logger. That logger converts each CacheManager level to a
 * Serilog level before checking it and writing.
 */
using System;
using CacheManager.Core.Logging;
using Serilog.Events;

namespace GarmeFen.Core.Caching.Persistent
{
    /// <summary>
    /// The cache manager's logger factory: its loggers write to the Serilog logger it is made with, under the category
    /// (the handle type) as SourceContext.
    /// </summary>
    public class DelegatingCacheLoggerFactory : ILoggerFactory
    {
        private readonly Serilog.ILogger _logger;

        public DelegatingCacheLoggerFactory(Serilog.ILogger logger)
        {
            // A null logger is rejected here, so CreateLogger never works with null.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public ILogger CreateLogger(string categoryName) => new DelegatingCacheLogger(_logger.ForContext("SourceContext", categoryName));

        /// <summary>
        /// With a null instance the category falls back to the static type T's full name. Otherwise
        /// the runtime type is used, so a subclass logs under its own name.
        /// </summary>
        public ILogger CreateLogger<T>(T instance) => CreateLogger(instance?.GetType().FullName ?? typeof(T).FullName);

        private class DelegatingCacheLogger : ILogger
        {
            private readonly Serilog.ILogger _logger;

            public DelegatingCacheLogger(Serilog.ILogger logger)
            {
                _logger = logger;
            }

            /// <summary>
            /// LogLevel.None is ruled out first because ToSerilog's default arm would map it to
            /// Fatal.
            /// </summary>
            public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None && _logger.IsEnabled(ToSerilog(logLevel));

            public void Log(LogLevel logLevel, int eventId, object message, Exception exception)
            {
                if (IsEnabled(logLevel))
                {
                    // The message goes in as one structured property under a fixed template, so
                    // its text is never parsed as a template.
                    _logger.Write(ToSerilog(logLevel), exception, "{CacheMessage}", message);
                }
            }

            /// <summary>
            /// Any level not listed, None included, falls to Fatal.
            /// </summary>
            private static LogEventLevel ToSerilog(LogLevel logLevel) => logLevel switch
            {
                LogLevel.Trace => LogEventLevel.Verbose,
                LogLevel.Debug => LogEventLevel.Debug,
                LogLevel.Information => LogEventLevel.Information,
                LogLevel.Warning => LogEventLevel.Warning,
                LogLevel.Error => LogEventLevel.Error,
                _ => LogEventLevel.Fatal,
            };
        }
    }
}
