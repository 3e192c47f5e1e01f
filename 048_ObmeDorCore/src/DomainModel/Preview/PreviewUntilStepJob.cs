/*
 * Steps-preview job that runs a pipeline only up to and including a selected step. Everything
 * except the step list comes from PreviewStepsJob.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal class PreviewUntilStepJob : PreviewStepsJob, IPreviewUntilStepJob
    {
        private readonly IStep _selectedStep;

        public PreviewUntilStepJob(IPipeline pipeline, IStepPublisher stepPublisher, IStep selectedStep,
            IPreviewContext previewContext, IWarehouseOperationContext warehouseOperationContext)
            : base(pipeline, stepPublisher, previewContext, warehouseOperationContext)
        {
            _selectedStep = selectedStep;
        }

        /// <summary>
        /// Before supplies the steps ahead of the selected one, and Append adds the selected step
        /// itself so it runs last. For example, steps A, B, C with B selected give A, B, and C is
        /// not previewed.
        /// </summary>
        protected override IEnumerable<IStep> Steps => Pipeline.Steps.Before(_selectedStep).Append(_selectedStep);
    }
}
