/*
 * Collects model warehouse processing info, with logging and cancellation, and also exposes a
 * CachedInfo value.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using Serilog;
    using System.Threading;

    public interface IProcessWarehouseInfoCollector
    {
        ModelProcessWarehouseInfo Collect(ILogger logger, CancellationToken cancellationToken);

        ModelProcessWarehouseInfo CachedInfo { get; }
    }
}
