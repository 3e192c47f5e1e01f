/*
 * Groups a validating step-preview job and a column-profiling job into one aggregate job whose
 * error behavior is Fail. Children yields the preview job before the profile job. The factory
 * gives the profile job the preview job's inner PreviewJob, so the two children are built around
 * the same preview.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.Core.DomainModel.Preview
{
    public class PreviewAndProfileStepColumnJob : AggregateJob, IPreviewAndProfileStepColumnJob
    {
        public PreviewAndProfileStepColumnJob(
            IValidatingPreviewJob<Validation.Pipeline.IPipelineStepPreviewRuleSet, IPreviewPipelineStepJob>
                previewStepsJob, IProfileStepColumnJob profileColumnJob)
        {
            PreviewStepsJob = previewStepsJob;
            ProfileColumnJob = profileColumnJob;
        }

        public IValidatingPreviewJob<Validation.Pipeline.IPipelineStepPreviewRuleSet, IPreviewPipelineStepJob>
            PreviewStepsJob { get; }

        public IProfileStepColumnJob ProfileColumnJob { get; }

        public override Core.Jobs.JobErrorBehavior ErrorBehavior
        {
            get { return Core.Jobs.JobErrorBehavior.Fail; }
        }

        protected override IEnumerable<Core.Jobs.IJob> Children
        {
            get
            {
                yield return PreviewStepsJob;
                yield return ProfileColumnJob;
            }
        }
    }
}
