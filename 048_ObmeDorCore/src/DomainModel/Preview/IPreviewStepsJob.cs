/*
 * Declares a steps preview job whose failing step, warehouse exception and result are each marked
 * CanBeNull, so each consumer has to check them before use.
 */
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewStepsJob : IPipelineJob
    {
        [CanBeNull]
        IStep StepWithError { get; }
        [CanBeNull]
        WarehouseException Exception { get; }

        [CanBeNull]
        PreviewResult PreviewResult { get; }
    }
}
