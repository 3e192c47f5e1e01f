/*
 * Carries a lookup's relationship path as Guids, the remote column with its type, and the name and
 * column id of its result.
 */
using ObmeDor.Core.Relational;
using System;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CLookup
{
    public Guid[] RelationshipPath { get; init; } = Array.Empty<Guid>();

    public CColumnReference RemoteColumn { get; init; } = new();
    public CDataType RemoteColumnDataType { get; init; } = new();
    public CDatabaseObjectName Name { get; init; } = new();
    /// <summary>
    /// This has no initializer, so it is null when not given.
    /// </summary>
    public CDataType DataTypeOverride { get; init; }
    public bool IsAddOnly { get; init; }
    public ColumnId ColumnId { get; init; } = new ColumnId(string.Empty);
}
