/*
 * Two records name a model or a role either by an optional resource GUID or by a view state key,
 * with description attributes on some members.
 */
using System;
using System.ComponentModel;

namespace ObmeDor.UI.Copilot;

public record ModelIdentifier
{
    /// <summary>
    /// Required means every initializer must set this, though it may be null.
    /// </summary>
    public required Guid? ModelResourceId { get; init; }
    [Description(
        "View state of either a model, or a resource (pipeline, data source, role) within a model")]
    public required string ViewStateKey { get; init; }
}

[Description("One of either a role resource ID or a view state key")]
public record RoleIdentifier
{
    public required Guid? RoleResourceId { get; init; }
    [Description("View state of a role within a model")]
    public required string ViewStateKey { get; init; }
}
