using System;
using System.ComponentModel;

namespace ObmeDor.UI.Copilot;

/// <summary>
/// Record equality compares both the resource ID and the view state key.
/// </summary>
[Description("One of either a data source resource ID or a view state key")]
public record DataSourceIdentifier
{
    /// <summary>
    /// Required but nullable, so every initializer must set it, possibly to null.
    /// </summary>
    public required Guid? DataSourceResourceId { get; init; }

    [Description("View state of a data source within a model")]
    public required string ViewStateKey { get; init; }
}
