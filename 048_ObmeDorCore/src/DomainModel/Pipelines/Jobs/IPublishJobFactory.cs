/*
 * Creates the publishing job and takes no arguments.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface IPublishJobFactory
    {
        IPublishJob CreateJob();
    }
}
