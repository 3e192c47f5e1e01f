using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
///     Represents the failure context for a failed test connection to a data source.
/// </summary>
/// <param name="DataSourceName">The name of the data source that failed the test connection.</param>
public sealed record DataSourceTestConnectionFailedFailureContext(string DataSourceName) :
    ITaskFailureContext;
