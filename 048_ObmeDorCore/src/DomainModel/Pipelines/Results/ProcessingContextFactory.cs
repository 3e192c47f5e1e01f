/*
 * Registered as a single shared instance, and builds the processing context for either a publish
 * or a preview run of a pipeline. A publish run looks up the pipeline's staging table, and a
 * preview run uses the temp table provider and size that the caller passes in.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

[SingleInstance(As = new[] { typeof(IProcessingContextFactory) })]
public class ProcessingContextFactory : IProcessingContextFactory
{
    private readonly IStagingTableIdProvider _stagingTableIdProvider;

    public ProcessingContextFactory(IStagingTableIdProvider stagingTableIdProvider)
    {
        _stagingTableIdProvider = stagingTableIdProvider;
    }

    public IProcessingContext CreateContextForPublish(IPipeline pipeline)
    {
        IStagingTableId stagingTableId = _stagingTableIdProvider.GetStagingTable(pipeline);
        return new PublishContext(stagingTableId, pipeline);
    }

    public IPreviewContext CreateContextForPreview(IPipeline pipeline, IPreviewTempTableIdProvider previewTempTableIdProvider, SourcePreviewSize previewSize)
    {
        // The staging table provider is not used on this path.
        return new PreviewContext(previewTempTableIdProvider, previewSize, pipeline);
    }
}
