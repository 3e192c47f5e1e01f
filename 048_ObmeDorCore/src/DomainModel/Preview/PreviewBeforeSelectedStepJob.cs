/*
 * Previews a pipeline up to, but not including, a chosen step. It reuses the PreviewStepsJob
 * publishing loop and only narrows the steps it works through.
 */
using System.Collections.Generic;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Preview;

internal class PreviewBeforeSelectedStepJob : PreviewStepsJob, IPreviewBeforeSelectedStepJob
{
    private IStep                      selectedStep;

    public PreviewBeforeSelectedStepJob(IPipeline pipeline, IStepPublisher stepPublisher, IStep selectedStep, IPreviewContext previewContext, IWarehouseOperationContext warehouseOperationContext)
        : base(pipeline, stepPublisher, previewContext, warehouseOperationContext)
    {
        this.selectedStep    = selectedStep;
    }

    /// <summary>
    /// The steps come from the Before extension applied to selectedStep. The base loop publishes
    /// them in that order.
    /// </summary>
    protected override IEnumerable<IStep> Steps => Pipeline.Steps.Before(selectedStep);
}
