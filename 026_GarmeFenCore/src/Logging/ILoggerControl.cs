/*
 * Controls Serilog logging: a settable minimum level, switching between persistence unavailable
 * and available, and building a delegating logger configuration.
 */
using Serilog;
using Serilog.Events;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Logging;

public interface ILoggerControl
{
    LogEventLevel MinimumLogLevel { get; set; }
    void PersistenceIsUnavailable();
    /// <summary>
    /// Takes the database configuration together with the Seq URL and API key.
    /// </summary>
    void PersistenceIsAvailable(DatabaseConfiguration databaseConfiguration, SeqUrl seqUrl, SeqApiKey seqApiKey);
    LoggerConfiguration ConfigureDelegatingLogger();
}
