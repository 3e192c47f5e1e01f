/*
 * Steps-preview job that covers a pipeline's whole step list. It passes its collaborators straight
 * to PreviewStepsJob and only supplies Steps, unlike PreviewUntilStepJob, which stops at a
 * selected step.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal class PreviewPipelineStepsJob : PreviewStepsJob, IPreviewPipelineStepsJob
    {
        public PreviewPipelineStepsJob(IPipeline pipeline, IStepPublisher stepPublisher, IPreviewContext previewContext,
            IWarehouseOperationContext warehouseOperationContext)
            : base(pipeline, stepPublisher, previewContext, warehouseOperationContext)
        {
        }

        protected override IEnumerable<IStep> Steps => Pipeline.Steps;
    }
}
