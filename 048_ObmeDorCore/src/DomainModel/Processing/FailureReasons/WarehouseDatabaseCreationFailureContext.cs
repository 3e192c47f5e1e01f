/*
 * Empty marker context that selects the warehouse database creation failure factory.
 */
using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public sealed record WarehouseDatabaseCreationFailureContext : ITaskFailureContext
{
}
