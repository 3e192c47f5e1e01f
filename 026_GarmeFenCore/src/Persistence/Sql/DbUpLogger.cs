/*
 * Adapts DbUp's upgrade log output onto a Serilog logger. Each DbUp format string and argument
 * array is handed to Serilog unchanged, as its message template and property values, and errors
 * and warnings are both written at Warning level.
 */
using DbUp.Engine.Output;
using Serilog;

namespace GarmeFen.Core.Persistence.Sql
{
    public class DbUpLogger : IUpgradeLog
    {
        private readonly ILogger _logger;

        public DbUpLogger(ILogger logger)
        {
            _logger = logger;
        }

        public void WriteInformation(string format, params object[] args)
        {
            _logger.Information(format, args);
        }

        public void WriteError(string format, params object[] args)
        {
            _logger.Warning(format, args);
        }

        public void WriteWarning(string format, params object[] args)
        {
            _logger.Warning(format, args);
        }

        // The served DbUp (6.x) names its log methods Log*: each goes to the Write* method of
        // its level; trace and debug are written as information.
        public void LogTrace(string format, params object[] args) => WriteInformation(format, args);

        public void LogDebug(string format, params object[] args) => WriteInformation(format, args);

        public void LogInformation(string format, params object[] args) => WriteInformation(format, args);

        public void LogWarning(string format, params object[] args) => WriteWarning(format, args);

        public void LogError(string format, params object[] args) => WriteError(format, args);

        /// <summary>
        /// This overload keeps the exception attached to the Serilog event, so its type and stack
        /// trace are logged alongside the formatted message.
        /// </summary>
        public void LogError(System.Exception ex, string format, params object[] args) => _logger.Warning(ex, format, args);
    }
}
