/*
 * Adds in-place editing to a pipeline table schema: remove or replace a column by id, clear all
 * columns, and add one column or several.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

public interface IMutablePipelineTableSchema : IPipelineTableSchema
{
    void Remove(ColumnId id);

    void Replace(ColumnId id, IColumn column);

    void Clear();

    void AddColumns(IEnumerable<IColumn> columns);

    void Add(IColumn column);
}
