/*
 * A job that exposes an Exception on top of the IJob contract.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using System;

    public interface IPublishODataSchemaJob : IJob
    {
        Exception Exception { get; }
    }
}
