/*
 * Builds incremental select sources for a pipeline, against a table or against change tracking.
 * Both take a parameters provider, a table id resolver and the actual AddAndUpdate load type.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IFancyIncrementalQueryBuilder
    {
        /// <summary>
        /// Only the table form takes a view finalizer.
        /// </summary>
        ISelectSource BuildIncrementalQueryForTable(IPipeline pipeline, IPipelineParametersProvider pipelineParametersProvider, INamedTableIdResolver tableIdResolver, IViewFinalizer viewFinalizer, AddAndUpdate actualLoadType);
        /// <summary>
        /// Only the change tracking form takes the change tracking columns.
        /// </summary>
        ISelectSource BuildIncrementalQueryForChangeTracking(IPipeline pipeline, IPipelineParametersProvider pipelineParametersProvider, INamedTableIdResolver tableIdResolver, ChangeTrackingColumns changeTrackingColumns, AddAndUpdate actualLoadType);
    }
}
