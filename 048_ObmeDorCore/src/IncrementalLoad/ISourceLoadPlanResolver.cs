/*
 * Asynchronous contract that combines derived load settings, a source table's materialization
 * definition, the loading pipeline and its configured data source into an
 * ISourceMaterializationPlan.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface ISourceLoadPlanResolver
    {
        /// <summary>
        /// The plan comes through the returned Task; a logger and a cancellation token go in with
        /// each call.
        /// </summary>
        Task<ISourceMaterializationPlan> ResolveSourceLoadPlan(DerivedSourceLoadSettings loadSettings,
            ISourceTableMaterializationDefinition materializationDefinition, IPipeline<IFromDataSourceLoader> pipeline, IConfiguredDataSource dataSource, ProcessOptions processOptions, ILogger logger, CancellationToken cancellationToken);
    }
}
