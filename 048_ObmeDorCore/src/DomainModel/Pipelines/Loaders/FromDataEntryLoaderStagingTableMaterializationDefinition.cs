/*
 * Describes where and under what summary a data-entry pipeline's final staging table is
 * materialized.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDataEntryLoaderStagingTableMaterializationDefinition : IStagingTableMaterializationDefinition
    {
        private readonly IPipeline<IFromDataEntryLoader> _pipeline;
        private readonly FromDataEntryLoaderSettingSummaryProvider _loaderSummaryProvider;

        public FromDataEntryLoaderStagingTableMaterializationDefinition(
            IPipeline<IFromDataEntryLoader> pipeline,
            FromDataEntryLoaderSettingSummaryProvider loaderSummaryProvider)
        {
            _pipeline = pipeline;
            _loaderSummaryProvider = loaderSummaryProvider;
        }

        /// <summary>
        /// Recomputed on every read from the pipeline's current loader, and it always carries the
        /// data hash.
        /// </summary>
        public IStagingTableMaterializationSettingSummary StagingTableSettingSummary =>
            _loaderSummaryProvider.SummarizeSettingsAndData(_pipeline.Loader);

        /// <summary>
        /// Named from the database form of the pipeline's derived name.
        /// </summary>
        public ISourceMaterializedTableId StagingTableId =>
            new LoaderFinalStagingTableId(_pipeline.DerivedPipelineName.Database);
    }
}
