/*
 * Gathers the ids of each pipeline's published forecasting result tables. It reads every stored
 * pair through a repository bound to the given warehouse command executor.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing;

[SingleInstance(As = [typeof(IPipelineForecastingTablesIdsProvider)])]
internal class PipelineForecastingTablesIdsProvider : IPipelineForecastingTablesIdsProvider
{
    private readonly IPublishedForecastingTablesRepositoryFactory _repositoryFactory;

    public PipelineForecastingTablesIdsProvider(IPublishedForecastingTablesRepositoryFactory repositoryFactory)
    {
        _repositoryFactory = repositoryFactory;
    }

    public ILookup<DomainObjectId, ForecastingResultTableId> GetAllForecastTableIds(IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
        var repo = _repositoryFactory.CreateRepository(commandExecutor);

        // Several tables for one pipeline are grouped under that pipeline's id. A pipeline with no
        // tables yields an empty sequence from the lookup, not an error.
        return repo.RetrieveAllTableIds(cancellationToken).ToLookup(kv => kv.PipelineId, kv => kv.TableId);
    }
}
