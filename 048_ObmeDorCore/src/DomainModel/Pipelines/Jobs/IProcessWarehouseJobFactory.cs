/*
 * Internal factory that creates the warehouse processing job and takes a cancellation token.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using System.Threading;

    internal interface IProcessWarehouseJobFactory
    {
        IProcessWarehouseJob CreateJob(CancellationToken cancellationToken);
    }
}
