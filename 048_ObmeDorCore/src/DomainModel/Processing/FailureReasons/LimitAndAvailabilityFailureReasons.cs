using System;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
/// A data source table the pipeline loads from could not be reached; names the data source.
/// </summary>
public sealed record DataSourceTableUnavailableFailureContext(string DataSourceName) : ITaskFailureContext;

/// <summary>
/// The warehouse has grown so far past the licensed storage that processing is stopped.
/// </summary>
public sealed record LicensedStorageLimitExcessivelyExceededFailureContext() : ITaskFailureContext;

/// <summary>
/// Processing was refused because the number of processes allowed while breaching the storage
/// limit has been reached; carries the limit as the validation message gave it.
/// </summary>
public sealed record BreachingProcessesLimitHasReachedContext(string? BreachingProcessesLimit) : ITaskFailureContext;

public class DataSourceTableUnavailableFailureReason(DataSourceTableUnavailableFailureContext context) : IModellerTaskFailureReason
{
    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Source;

    public string HelpCode => "DataSourceTableUnavailable";

    public string GetMessage(CultureSet cultures) =>
        String.Format(cultures.Formatting, FailureReasonText.ResourceManager.GetString("DataSourceTableUnavailable_Message", cultures.Content), context.DataSourceName);
}

public class LicensedStorageLimitExcessivelyExceededFailureReason : IModellerTaskFailureReason
{
    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.License;

    public string HelpCode => "LicensedStorageLimitExcessivelyExceeded";

    public string GetMessage(CultureSet cultures) =>
        FailureReasonText.ResourceManager.GetString("LicensedStorageLimitExcessivelyExceeded_Message", cultures.Content);
}

public class BreachingProcessesLimitHasReachedFailureReason(BreachingProcessesLimitHasReachedContext context) : IModellerTaskFailureReason
{
    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.License;

    public string HelpCode => "BreachingProcessesLimitHasReached";

    public string GetMessage(CultureSet cultures) =>
        String.Format(cultures.Formatting, FailureReasonText.ResourceManager.GetString("BreachingProcessesLimitHasReached_Message", cultures.Content), context.BreachingProcessesLimit);
}
