/*
 * Picks the final staging table id for a pipeline from its loader kind, and defines the view
 * object that is recorded when a published view is stored.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Results
{
    /// <summary>
    /// Provides staging table ids for pipelines
    /// </summary>
    [SingleInstance(As = new[] { typeof(IStagingTableIdProvider) })]
    public class StagingTableIdProvider : IStagingTableIdProvider
    {
        /// <summary>
        /// Returns the staging table for a pipeline
        /// </summary>
        /// <param name="pipeline">The pipeline</param>
        /// <returns>The staging table</returns>
        public IStagingTableId GetStagingTable(IPipeline pipeline)
        {
            // The database part of the derived pipeline name, converted to string below, names the
            // staging table whichever loader the pipeline uses.
            var pipelineName = pipeline.DerivedPipelineName.Database;
            // Only a data source table loader yields a DataSupplierLoaderFinalStagingTableId; the
            // five other loader kinds all yield a LoaderFinalStagingTableId.
            return pipeline.Loader.Match<IStagingTableId>(
                dataSourceTableLoader => new DataSupplierLoaderFinalStagingTableId((string)pipelineName),
                dataSourceQueryLoader => new LoaderFinalStagingTableId((string)pipelineName),
                dateSettingsLoader => new LoaderFinalStagingTableId((string)pipelineName),
                dataEntryLoader => new LoaderFinalStagingTableId((string)pipelineName),
                pipelineLoader => new LoaderFinalStagingTableId((string)pipelineName),
                warehouseQueryLoader => new LoaderFinalStagingTableId((string)pipelineName)
                );
        }
    }

    public class DatabaseView : DatabaseObject
    {
        public DatabaseView(NamedTableId tableId) : base(TableType.View, tableId) { }
    }
}
