// Stand-in for Microsoft.Owin.Logging (the package can't be had here), written from the callers: the logger
// factory an application sets on the builder and the middleware writes to.
using System;
using System.Diagnostics;
using Owin;

namespace Microsoft.Owin.Logging
{
    public interface ILogger
    {
        bool WriteCore(TraceEventType eventType, int eventId, object state, Exception exception, Func<object, Exception, string> formatter);
    }

    public interface ILoggerFactory
    {
        ILogger Create(string name);
    }

    public static class AppBuilderLoggerExtensions
    {
        private const string Key = "server.LoggerFactory";

        public static void SetLoggerFactory(this IAppBuilder app, ILoggerFactory loggerFactory) => app.Properties[Key] = loggerFactory;

        public static ILoggerFactory GetLoggerFactory(this IAppBuilder app)
            => app.Properties.TryGetValue(Key, out var factory) ? factory as ILoggerFactory : null;

        /// <summary>
        /// When no factory is set on the builder, this stub falls back to a logger that drops every
        /// entry and reports every level as disabled. Microsoft.Owin falls back to its default
        /// factory, which writes through System.Diagnostics trace sources.
        /// </summary>
        public static ILogger CreateLogger(this IAppBuilder app, string name)
            => (app.GetLoggerFactory() ?? NullLoggerFactory.Instance).Create(name);

        public static ILogger CreateLogger(this IAppBuilder app, Type component) => app.CreateLogger(component.FullName);
        public static ILogger CreateLogger<TType>(this IAppBuilder app) => app.CreateLogger(typeof(TType));
    }

    public static class LoggerExtensions
    {
        public static bool IsEnabled(this ILogger logger, TraceEventType eventType) => logger.WriteCore(eventType, 0, null, null, null);
        public static void WriteVerbose(this ILogger logger, string data) => Write(logger, TraceEventType.Verbose, data, null);
        public static void WriteInformation(this ILogger logger, string message) => Write(logger, TraceEventType.Information, message, null);
        public static void WriteWarning(this ILogger logger, string message, params string[] args) => Write(logger, TraceEventType.Warning, string.Format(message, args), null);
        public static void WriteWarning(this ILogger logger, string message, Exception error) => Write(logger, TraceEventType.Warning, message, error);
        public static void WriteError(this ILogger logger, string message) => Write(logger, TraceEventType.Error, message, null);
        public static void WriteError(this ILogger logger, string message, Exception error) => Write(logger, TraceEventType.Error, message, error);
        public static void WriteCritical(this ILogger logger, string message) => Write(logger, TraceEventType.Critical, message, null);
        public static void WriteCritical(this ILogger logger, string message, Exception error) => Write(logger, TraceEventType.Critical, message, error);

        private static void Write(ILogger logger, TraceEventType type, string message, Exception error)
            => logger.WriteCore(type, 0, message, error, (state, e) => e == null ? state as string : state + Environment.NewLine + e);
    }

    internal sealed class NullLoggerFactory : ILoggerFactory, ILogger
    {
        public static readonly NullLoggerFactory Instance = new NullLoggerFactory();
        public ILogger Create(string name) => this;
        public bool WriteCore(TraceEventType eventType, int eventId, object state, Exception exception, Func<object, Exception, string> formatter) => false;
    }
}
