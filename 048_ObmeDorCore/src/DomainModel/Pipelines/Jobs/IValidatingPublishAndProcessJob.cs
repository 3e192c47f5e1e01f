/*
 * A job that pairs a validation job over the model rule set with a publish-and-process job.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Processing;
    using Validation.Model;

    public interface IValidatingPublishAndProcessJob : IJob
    {
        IValidationJob<IModelRuleSet> ValidationJob { get; }
        PublishAndProcessJob PublishAndProcessJob { get; }
    }
}
