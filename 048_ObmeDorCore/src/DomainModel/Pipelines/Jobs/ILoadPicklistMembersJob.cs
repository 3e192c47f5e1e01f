/*
 * A pipeline job that also exposes an Exception.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using System;

    public interface ILoadPicklistMembersJob : IPipelineJob, IJob
    {
        Exception Exception { get; }
    }
}
