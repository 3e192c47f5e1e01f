/*
 * Lists published REST result table ids grouped by pipeline. A repository is created on each call
 * from the given command executor, and all table ids are read from it. ToLookup keys them by
 * pipeline id, so a pipeline with several tables has several entries, and an unknown pipeline id
 * gives an empty sequence.
 */
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
    [SingleInstance(As = new[] {typeof(IPipelineRestTableIdsProvider)})]
    internal class PipelineRestTableIdsProvider : IPipelineRestTableIdsProvider
    {
        private IPublishedRestTablesRepositoryFactory publishedRestTablesRepositoryFactory;

        public PipelineRestTableIdsProvider(IPublishedRestTablesRepositoryFactory publishedRestTablesRepositoryFactory)
        {
            this.publishedRestTablesRepositoryFactory = publishedRestTablesRepositoryFactory;
        }

        public ILookup<DomainObjectId, RestResultTableId> GetRestTableIds(IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
        {
            return this.publishedRestTablesRepositoryFactory.CreateRepository(commandExecutor).RetrieveAllTableIds(cancellationToken).ToLookup(v => v.PipelineId, v => v.TableId);
        }
    }
}
