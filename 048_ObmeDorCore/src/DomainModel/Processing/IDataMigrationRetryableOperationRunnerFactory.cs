/*
 * Hands out a retry runner bound to a given logger.
 */
using Serilog;

namespace ObmeDor.Core.DomainModel.Processing;

public interface IDataMigrationRetryableOperationRunnerFactory
{
    IDataMigrationRetryableOperationRunner Create(ILogger logger);
}
