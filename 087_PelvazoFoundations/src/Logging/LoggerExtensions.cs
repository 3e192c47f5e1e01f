using System;
using System.Diagnostics;
using Serilog;
using Serilog.Events;

namespace Pelvazo.Logging
{
    public static class LoggerExtensions
    {
        /// <summary>
        /// Times the work done until the result is disposed; then calls <paramref name="log"/> with a logger that
        /// carries the time taken (property Elapsed, and ElapsedMilliseconds), so the message it writes reports it.
        /// </summary>
        public static IDisposable WithTiming(this ILogger logger, Action<ILogger> log)
        {
            if (logger == null) throw new ArgumentNullException(nameof(logger));
            if (log == null) throw new ArgumentNullException(nameof(log));
            var stopwatch = Stopwatch.StartNew();
            return new DisposeAction(() =>
            {
                stopwatch.Stop();
                log(logger.ForContext("Elapsed", stopwatch.Elapsed)
                          .ForContext("ElapsedMilliseconds", stopwatch.ElapsedMilliseconds));
            });
        }

        /// <summary>
        /// Writes the message at the level now, and again when the result is disposed, with the time taken
        /// (property Elapsed), so the two entries bracket the work.
        /// </summary>
        public static IDisposable Scope(this ILogger logger, LogEventLevel level, string messageTemplate, params object[] propertyValues)
        {
            if (logger == null) throw new ArgumentNullException(nameof(logger));
            logger.ForContext("ScopeState", "Begin").Write(level, messageTemplate, propertyValues);
            var stopwatch = Stopwatch.StartNew();
            return new DisposeAction(() =>
            {
                stopwatch.Stop();
                logger.ForContext("ScopeState", "End").ForContext("Elapsed", stopwatch.Elapsed)
                      .Write(level, messageTemplate, propertyValues);
            });
        }

        /// <summary>Starts a <see cref="LoggingScope"/> with a property that every event written inside the scope carries.</summary>
        public static LoggingScope ForScopeContext(this ILogger logger, string propertyName, object value)
            => LoggingScope.ForScopeContext(logger, propertyName, value);
    }

    internal sealed class DisposeAction : IDisposable
    {
        private Action _action;

        public DisposeAction(Action action) => _action = action;

        public void Dispose()
        {
            var action = _action;
            _action = null;
            action?.Invoke();
        }
    }
}
