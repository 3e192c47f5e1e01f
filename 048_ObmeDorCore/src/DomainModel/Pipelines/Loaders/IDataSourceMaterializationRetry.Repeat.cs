/*
 * Builds the retry strategy for data source materialization from pipeline retry settings and a
 * logger.
 */
using ObmeDor.Core.Source;
using Pelvazo.Utilities;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSourceMaterializationRetry
{
    IRetryStrategy GetMaterializationRetryStrategy(IPipelineRetrySettings pipelineRetrySettings, ILogger logger);
}
