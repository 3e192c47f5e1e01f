/*
 * Builds processing contexts: one for publishing a pipeline, and one for previewing it with a temp
 * table id provider and a preview size.
 */
using ObmeDor.SqlGraph;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

public interface IProcessingContextFactory
{
    IProcessingContext CreateContextForPublish(IPipeline pipeline);
   
    IPreviewContext CreateContextForPreview(IPipeline pipeline, IPreviewTempTableIdProvider previewTempTableIdProvider, SourcePreviewSize previewSize);
}
