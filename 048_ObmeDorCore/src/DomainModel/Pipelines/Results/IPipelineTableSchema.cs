/*
 * Looks up columns of a pipeline table schema by display or database name, with or without case
 * sensitivity, or by column id, lists all columns, and can clone itself.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

public interface IPipelineTableSchema
{
    IColumn GetColumnByName(DisplayName name);

    IColumn GetColumnByNameIgnoreCase(DisplayName name);

    IColumn GetColumnByName(DatabaseName name);

    IColumn GetColumnByNameIgnoreCase(DatabaseName name);

    IColumn this[ColumnId id] { get; }
    
    IPipelineTableSchema Clone();

    IReadOnlyList<IColumn> Columns { get; }

    IColumn GetColumnOrThrow(ColumnId columnId);
}
