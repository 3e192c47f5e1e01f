/*
 * Describes the preview of a data-entry pipeline, pairing a preview table with the final staging
 * table.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDataEntryLoaderStagingTablePreviewDefinition : IStagingTablePreviewDefinition
    {
        private readonly IPreviewContext _previewContext;
        private readonly IPipeline<IFromDataEntryLoader> _pipeline;
        private readonly FromDataEntryLoaderSettingSummaryProvider _loaderSummaryProvider;

        public FromDataEntryLoaderStagingTablePreviewDefinition(
            IPreviewContext previewContext,
            IPipeline<IFromDataEntryLoader> pipeline,
            FromDataEntryLoaderSettingSummaryProvider loaderSummaryProvider)
        {
            _previewContext = previewContext;
            _pipeline = pipeline;
            _loaderSummaryProvider = loaderSummaryProvider;
        }

        /// <summary>
        /// Same summary the materialization definition uses, so preview and materialized staging
        /// data can be compared.
        /// </summary>
        public IStagingTableMaterializationSettingSummary StagingTableSettingSummary =>
            _loaderSummaryProvider.SummarizeSettingsAndData(_pipeline.Loader);

        /// <summary>
        /// The preview and staging ids are built from the same preview-context pipeline name.
        /// </summary>
        public ISourceMaterializedPreviewTableId SourcePreviewTableId =>
            new SourcePreviewTableId((string)_previewContext.PipelineName);

        /// <summary>
        /// Uses the loader's staging schema, which already includes stream transforms.
        /// </summary>
        public IPipelineTableSchema PreviewSchema =>
            _pipeline.Loader.StagingSchema;

        public ISourceMaterializedTableId StagingTableId =>
            new LoaderFinalStagingTableId((string)_previewContext.PipelineName);
    }
}
