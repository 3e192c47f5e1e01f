/*
 * Declares creating a pipeline preview loader job for a pipeline at a given source preview size.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal interface IPreviewPipelineLoaderJobFactory
    {
        IPreviewPipelineLoaderJob CreateJob(IPipeline pipeline, SourcePreviewSize sourcePreviewSize, bool useProcessedDataIfAvailable);
    }
}
