/*
 * Declares wrapping jobs for activity logging; every method takes a job and returns one of the
 * same interface, so the result can stand in for its argument without callers changing types.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IActivityLoggingJobFactory
    {
        IValidatingPublishAndProcessJob CreateProcessModelJob(IValidatingPublishAndProcessJob validatingPublishAndProcessJob);
        IPublishJob CreatePublishModelJob(IPublishJob publishModelJob);
        IProcessWarehouseJob CreateProcessWarehouseJob(IProcessWarehouseJob processWarehouseJob);
        IProcessCubeJob CreateProcessCubeJob(IProcessCubeJob processCubeJob);
        IMaterializeResultJob CreateMaterializeResultJob(IMaterializeResultJob materializeResultJob);
        IMaterializeSourceJob CreateMaterializeSourceJob(IMaterializeSourceJob materializeSourceJob);
    }
}
