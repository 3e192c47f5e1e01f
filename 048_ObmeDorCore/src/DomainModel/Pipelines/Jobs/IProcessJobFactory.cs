/*
 * Creates a processing job and takes no arguments, so its inputs come from the factory itself.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface IProcessJobFactory
    {
        IProcessJob CreateJob();
    }
}
