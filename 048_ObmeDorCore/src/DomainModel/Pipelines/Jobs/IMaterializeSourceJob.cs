/*
 * A pipeline job that dispatches itself to a visitor by its source job kind and also exposes an
 * Exception.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using System;

    public interface IMaterializeSourceJob : IPipelineJob, IJob
    {
        T Accept<T>(IMaterializeSourceJobVisitor<T> visitor);

        Exception Exception { get; }
    }
}
