/*
 * A job that reports a WarehouseException and the date its deletion starts from.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using System;
    using Warehouse;

    public interface ITruncateHistoryTableJob : IJob
    {
        WarehouseException WarehouseException { get; }
        DateTime DeleteStartDate { get; }
    }
}
