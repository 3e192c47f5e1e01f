/*
 * Extends the job contract with an Exception property for callers to inspect.
 */
using System;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public interface IWarehouseMaintenanceJob : IJob
{
    Exception Exception { get; }
}
