using DbUp.Engine.Output;
using Serilog;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// Adapts DbUp upgrade-script output to the Serilog logger supplied at construction.
    /// </summary>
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

        /// <summary>
        /// DbUp errors are logged at Warning level, not Error, so they share a severity with
        /// warnings.
        /// </summary>
        public void WriteError(string format, params object[] args)
        {
            _logger.Warning(format, args);
        }

        public void WriteWarning(string format, params object[] args)
        {
            _logger.Warning(format, args);
        }
    }
}
