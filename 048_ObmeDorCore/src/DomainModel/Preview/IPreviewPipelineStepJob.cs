/*
 * Declares a step preview job that exposes its result and its preview table id, along with the
 * loader job and the until-step job it refers to.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewPipelineStepJob : IPreviewJob, IPreviewTableIdProvider
    {
        PreviewResult PreviewResult { get; }
        IPreviewLoaderJob LoaderJob { get; }
        IPreviewUntilStepJob PreviewUntilStepJob { get; }
    }
}
