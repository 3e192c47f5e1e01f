/*
 * Runs a preview job for one step of a pipeline and asynchronously hands back the job object
 * itself.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview
{
    public interface IPreviewPipelineStepJobRunner
    {
        /// <summary>
        /// Besides pipeline and step, callers supply the sample size, the processed-data flag,
        /// extra pipeline references as dependencies and a cancellation token.
        /// </summary>
        Task<IPreviewPipelineStepJob> RunJob(
            IPipeline pipeline,
            IStep step,
            SourcePreviewSize sourcePreviewSize,
            bool useProcessedDataIfAvailable,
            IReadOnlyList<IPipelineReference> extraDependencies,
            CancellationToken cancellationToken);
    }
}
