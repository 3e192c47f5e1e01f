/*
 * Creates a truncate-history job for one pipeline from a start date and a warehouse command
 * executor.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using System;
    using Warehouse;

    public interface ITruncateHistoryTableJobFactory
    {
        ITruncateHistoryTableJob Create(DateTime startDate, IPipeline pipeline, IWarehouseCommandExecutor commandExecutor);
    }
}
