/*
 * Defines the contract for getting the retry strategy that wraps each partition load.
 */
using Serilog;
using ObmeDor.Core.Source;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSourceMaterializationRetry
{
    IRetryStrategy GetMaterializationRetryStrategy(IPipelineRetrySettings pipelineRetrySettings, ILogger logger);
}
