/*
 * Declares a per-pipeline finalize preview job that exposes two flags, DoesMaterialize and
 * NeedsSteps, together with its PreviewResult and any WarehouseException it holds.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IFinalizePreviewJob : IPipelineJob
    {
        bool DoesMaterialize { get; }
        bool NeedsSteps { get; }

        PreviewResult PreviewResult { get; }
        WarehouseException Exception { get; }
    }
}
