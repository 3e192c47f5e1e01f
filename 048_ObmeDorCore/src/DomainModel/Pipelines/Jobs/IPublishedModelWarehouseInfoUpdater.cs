/*
 * Updates the published model's warehouse info. Both methods take the same logger and cancellation
 * token and differ only in name.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using Serilog;
    using System.Threading;

    public interface IPublishedModelWarehouseInfoUpdater
    {
        void UpdateWarehouseInfo(ILogger logger, CancellationToken cancellationToken);
        void UpdateWarehouseInfoSafe(ILogger logger, CancellationToken cancellationToken);
    }
}
