/*
 * Builds incremental load settings for processing one pipeline under the given process options.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using IncrementalLoad;
    using Processing;

    public interface IProcessIncrementalLoadSettingsFactory
    {
        ProcessIncrementalLoadSettings CreateProcessIncrementalLoadSettings(
            IPipeline pipeline,
            ProcessOptions processOptions);
    }
}
