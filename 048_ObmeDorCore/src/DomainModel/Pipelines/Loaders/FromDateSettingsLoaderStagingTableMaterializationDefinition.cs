/*
 * Provides the staging-table definition for a pipeline whose loader is a from-date settings
 * loader, pairing a summary of the loader's settings with the id of the staging table.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDateSettingsLoaderStagingTableMaterializationDefinition: IStagingTableMaterializationDefinition
    {
        private readonly IPipeline<IFromDateSettingsLoader> pipeline;
        private readonly FromDateSettingsLoaderSettingSummaryProvider fromDateSettingsLoaderSummaryProvider;

        public FromDateSettingsLoaderStagingTableMaterializationDefinition(IPipeline<IFromDateSettingsLoader> pipeline, FromDateSettingsLoaderSettingSummaryProvider fromDateSettingsLoaderSummaryProvider)
        {
            this.pipeline = pipeline;
            this.fromDateSettingsLoaderSummaryProvider = fromDateSettingsLoaderSummaryProvider;
        }

        /// <summary>
        /// Recomputed on every read by summarizing the pipeline's current loader, so nothing is
        /// cached here.
        /// </summary>
        public IStagingTableMaterializationSettingSummary StagingTableSettingSummary => fromDateSettingsLoaderSummaryProvider.SummarizeSettings(pipeline.Loader);
        /// <summary>
        /// A new id is built on each read from the database part of the pipeline's derived name.
        /// </summary>
        public SqlGraph.ISourceMaterializedTableId StagingTableId => new SqlGraph.LoaderFinalStagingTableId(pipeline.DerivedPipelineName.Database);
    }
}
