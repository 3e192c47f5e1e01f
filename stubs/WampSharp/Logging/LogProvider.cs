// Part of the WampSharp stand-in (not served here): the logging hook the host program plugs its own
// logger into; the router and the client report connection faults through it.
using System;

namespace WampSharp.Logging
{
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    /// <summary>Writes one log entry; returns whether the level is enabled.</summary>
    public delegate bool Logger(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);

    /// <summary>Supplies named loggers and log contexts.</summary>
    public interface IWampSharpLogProvider
    {
        Logger GetLogger(string name);
        IDisposable OpenNestedContext(string message);
        IDisposable OpenMappedContext(string key, object value, bool destructure = false);
    }

    public static class LogProvider
    {
        private static IWampSharpLogProvider _current;

        /// <summary>Routes the log output of the library to the given provider; null turns it off.</summary>
        public static void SetCurrentLogProvider(IWampSharpLogProvider logProvider)
        {
            _current = logProvider;
        }

        internal static Logger GetLogger(string name)
        {
            // Looked up on each entry, so a provider set after a component was created still applies.
            return (level, message, exception, args) =>
                _current?.GetLogger(name)(level, message, exception, args) ?? false;
        }
    }
}
