/*
 * A job that holds an IProcessWarehouseJob and exposes it together with an Exception.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using System;

    public interface IBootstrappingProcessWarehouseJob : IJob
    {
        IProcessWarehouseJob ProcessWarehouseJob { get; }

        Exception Exception { get; }
    }
}
