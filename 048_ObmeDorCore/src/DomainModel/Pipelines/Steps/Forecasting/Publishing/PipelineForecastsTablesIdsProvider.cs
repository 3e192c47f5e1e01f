/*
 * Reads every published forecasting table ID through a repository built on the given executor, and
 * groups the IDs by pipeline.
 */
using Autofac.AttributeExtensions;

using System.Linq;
using System.Threading;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing;

/// <summary>
/// Registered as one shared instance under its interface, so it keeps no per-call state beyond the
/// factory.
/// </summary>
[SingleInstance(As = new[] { typeof(IPipelineForecastsTablesIdsProvider) })]
internal class PipelineForecastsTablesIdsProvider : IPipelineForecastsTablesIdsProvider
{
   public PipelineForecastsTablesIdsProvider(IPublishedForecastingTablesRepositoryFactory repositoryFactory)
   {
      _repositoryFactory = repositoryFactory;
   }

   public ILookup<DomainObjectId, ForecastingResultTableId> GetAllForecastTableIds(
      IWarehouseCommandExecutor commandExecutor,
      CancellationToken cancellationToken)
   {
      // A new repository is made per call so it uses this call's executor; ToLookup reads all rows
      // at once, and a pipeline with no rows gives an empty sequence.
      return _repositoryFactory.CreateRepository(commandExecutor).RetrieveAllTableIds(cancellationToken).ToLookup(
         kv => kv.PipelineId,
         kv => kv.TableId);
   }

   private readonly IPublishedForecastingTablesRepositoryFactory _repositoryFactory;
}
