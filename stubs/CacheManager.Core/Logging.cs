// Stand-in for CacheManager.Core.Logging (not served): the logger contracts a cache handle logs through.
using System;

namespace CacheManager.Core.Logging
{
    public enum LogLevel
    {
        Trace,
        Debug,
        Information,
        Warning,
        Error,
        Critical,
        None,
    }

    public interface ILogger
    {
        bool IsEnabled(LogLevel logLevel);

        void Log(LogLevel logLevel, int eventId, object message, Exception exception);
    }

    public interface ILoggerFactory
    {
        ILogger CreateLogger(string categoryName);

        ILogger CreateLogger<T>(T instance);
    }

    /// <summary>Logs nothing (used when no logger factory is configured).</summary>
    public sealed class NullLoggerFactory : ILoggerFactory, ILogger
    {
        public ILogger CreateLogger(string categoryName) => this;

        public ILogger CreateLogger<T>(T instance) => this;

        public bool IsEnabled(LogLevel logLevel) => false;

        public void Log(LogLevel logLevel, int eventId, object message, Exception exception)
        {
        }
    }
}
