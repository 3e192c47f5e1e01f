/*
 * Builds retry runners for data migration operations. The factory is registered once, as its
 * interface, and holds the clock and the configured maximum retry count. Each Create call returns
 * a new runner tied to the caller's logger.
 */
using Autofac.AttributeExtensions;
using Serilog;
using Serilog.Events;
using GarmeFen.Core.Settings.New;
using Pelvazo.Time;

namespace ObmeDor.Core.DomainModel.Processing;

[SingleInstance(As = new[] { typeof(IDataMigrationRetryableOperationRunnerFactory) })]
internal class DataMigrationRetryableOperationRunnerFactory : IDataMigrationRetryableOperationRunnerFactory
{
    private readonly IClock clock;
    private readonly DataSourceConnectionMaximumRetries maximumRetries;

    public DataMigrationRetryableOperationRunnerFactory(IClock clock, DataSourceConnectionMaximumRetries maximumRetries)
    {
        this.clock = clock;
        this.maximumRetries = maximumRetries;
    }

    public IDataMigrationRetryableOperationRunner Create(ILogger logger)
    {
        // The retry limit comes from settings, while the fourth argument is a fixed 500 for every
        // runner.
        return new DataMigrationRetryableOperationRunner(this.clock, logger, this.maximumRetries.Value, 500);
    }
}
