/*
 * A pipeline job that reports a RefreshSourceSchemaError rather than an exception.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Loaders;

    public interface IRefreshPipelineInputSchemaJob : IPipelineJob, IJob
    {
        RefreshSourceSchemaError ErrorMessage { get; }
    }
}
