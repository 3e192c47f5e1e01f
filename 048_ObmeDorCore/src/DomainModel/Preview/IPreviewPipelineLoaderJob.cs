/*
 * Declares a preview job that also carries a single PreviewResult.
 */
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewPipelineLoaderJob : IPreviewJob
    {
        PreviewResult PreviewResult { get; }
    }
}
