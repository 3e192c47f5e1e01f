/*
 * Model summary of id, name and description; all are required, so each must be set at
 * construction.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CModelSummary
{
    public required Guid ResourceId { get; init; }
    public required string Name { get; init; }
    public required string Description { get; init; }
}
