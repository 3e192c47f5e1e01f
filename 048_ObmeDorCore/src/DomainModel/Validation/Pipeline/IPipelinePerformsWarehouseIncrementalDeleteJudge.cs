/*
 * Decides whether a pipeline performs incremental deletes in the warehouse; its result is a
 * non-nullable bool, unlike the duplicates and full-load judges.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IPipelinePerformsWarehouseIncrementalDeleteJudge
    {
        bool PerformsWarehouseIncrementalDelete(IPipeline pipeline);
    }
}
