/*
 * A per-data-source deploy job that reports its name and whether parsing failed.
 */
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public interface IDeployDatasourceToTableauJob : IJob
{
    bool CouldNotParseDatasource { get; }
    string DatasourceName { get; }
}
