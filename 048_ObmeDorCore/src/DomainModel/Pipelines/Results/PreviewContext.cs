/*
 * Processing context for a preview run, carrying the requested preview size and a one-way sample
 * flag that starts false and is set only by MarkAsSample.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Results
{
    [NoAutomaticRegistration]
    internal class PreviewContext : ProcessingContext<LoaderPreviewTableId>, IPreviewContext, IProcessingContextBase
    {
        private readonly IPreviewTempTableIdProvider _previewTempTableIdProvider;

        public PreviewContext(
            IPreviewTempTableIdProvider previewTempTableIdProvider, 
            SourcePreviewSize previewSize, 
            IPipeline pipeline) 
            : base(pipeline)
        {
            _previewTempTableIdProvider = previewTempTableIdProvider;
            PreviewSize = previewSize;
        }

        public bool IsSample { get; private set; }
        public void MarkAsSample()
        {
            IsSample = true;
        }

        public SourcePreviewSize PreviewSize { get; }

        /// <summary>
        /// Recomputed on every access by asking the provider for a preview temp staging id built
        /// from the pipeline's database name.
        /// </summary>
        public override LoaderPreviewTableId StagingTable => _previewTempTableIdProvider.CreatePreviewTempStagingTableId(PipelineName);
    }

}
