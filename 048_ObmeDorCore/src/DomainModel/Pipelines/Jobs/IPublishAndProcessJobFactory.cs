/*
 * Creates the validating publish-and-process job and takes no arguments.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface IPublishAndProcessJobFactory
    {
        IValidatingPublishAndProcessJob CreateJob();
    }
}
