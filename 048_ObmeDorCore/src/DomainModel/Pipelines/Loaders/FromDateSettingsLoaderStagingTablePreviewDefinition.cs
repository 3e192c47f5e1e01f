/*
 * Describes the staging preview of a date settings loader: its settings summary, its schema, and
 * the ids of the preview and final staging tables. Every property is computed on read. The table
 * ids come from the preview context's pipeline name, and the summary is rebuilt by
 * FromDateSettingsLoaderSettingSummaryProvider.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDateSettingsLoaderStagingTablePreviewDefinition : IStagingTablePreviewDefinition
    {
        private readonly IPreviewContext _previewContext;
        private readonly IFromDateSettingsLoader _loader;
        private readonly FromDateSettingsLoaderSettingSummaryProvider _fromDateSettingsLoaderSummaryProvider;

        public FromDateSettingsLoaderStagingTablePreviewDefinition(
            IPreviewContext previewContext,
            IFromDateSettingsLoader loader,
            FromDateSettingsLoaderSettingSummaryProvider fromDateSettingsLoaderSummaryProvider)
        {
            _previewContext = previewContext;
            _loader = loader;
            _fromDateSettingsLoaderSummaryProvider = fromDateSettingsLoaderSummaryProvider;
        }
        
        /// <summary>
        /// Rebuilt on each access, so two reads give separate summary objects that reflect the
        /// loader's current settings.
        /// </summary>
        public IStagingTableMaterializationSettingSummary StagingTableSettingSummary => _fromDateSettingsLoaderSummaryProvider.SummarizeSettings(_loader);
        /// <summary>
        /// Both table ids derive from the same pipeline name and differ only in id type, so
        /// renaming the pipeline changes both.
        /// </summary>
        public ISourceMaterializedPreviewTableId SourcePreviewTableId => new SourcePreviewTableId((string)_previewContext.PipelineName);
        public IPipelineTableSchema PreviewSchema => _loader.StagingSchema;
        public ISourceMaterializedTableId StagingTableId => new LoaderFinalStagingTableId((string)_previewContext.PipelineName);

    }
}
