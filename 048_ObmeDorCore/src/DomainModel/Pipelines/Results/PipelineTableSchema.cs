/*
 * Holds a pipeline table's columns in one ordered collection keyed by column id, and lets callers
 * look up, add, remove, replace or clone columns. Lookups by display or database name scan the
 * columns in order and return the first match, or null, using ordinal comparison with or without
 * case. Lookups by id go through the id indexer, which the other members treat as returning null
 * for an unknown id. Replace keeps a column's position, and Clone builds an independent schema
 * from cloned columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

public class PipelineTableSchema : IMutablePipelineTableSchema
{
    private readonly ColumnsCollection _columns = new ColumnsCollection();

    public PipelineTableSchema()
    {
    }

    public PipelineTableSchema(IEnumerable<IColumn> columns)
        : this()
    {
        AddColumns(columns);
    }

    /// <summary>
    /// Each read builds a new list, so callers cannot change the schema through it.
    /// </summary>
    public IReadOnlyList<IColumn> Columns => _columns.ToList();

    public IColumn GetColumnOrThrow(ColumnId columnId)
    {
        // A null from the indexer means the id is unknown, and the id's text becomes the exception
        // message.
        return this[columnId] ?? throw new ColumnNotFoundException(columnId.ToString());
    }

    public IColumn GetColumnByName(DisplayName name)
    {
        return GetColumnByDisplayName(name, StringComparison.Ordinal);
    }

    public IColumn GetColumnByNameIgnoreCase(DisplayName name)
    {
        return GetColumnByDisplayName(name, StringComparison.OrdinalIgnoreCase);
    }

    private IColumn GetColumnByDisplayName(DisplayName name, StringComparison comparison)
    {
        // When two columns share a name, the earlier one wins.
        return _columns.FirstOrDefault(c => string.Equals(c.Name.Display, name, comparison));
    }

    public IColumn GetColumnByName(DatabaseName name)
    {
        return GetColumnByDatabaseName(name, StringComparison.Ordinal);
    }

    public IColumn GetColumnByNameIgnoreCase(DatabaseName name)
    {
        return GetColumnByDatabaseName(name, StringComparison.OrdinalIgnoreCase);
    }

    private IColumn GetColumnByDatabaseName(DatabaseName name, StringComparison comparison)
    {
        return _columns.FirstOrDefault(c => string.Equals(c.Name.Database, name, comparison));
    }

    public IColumn this[ColumnId id]
    {
        get { return _columns.Get(id); }
    }

    public void Add(IColumn column)
    {
        if (column == null)
            throw new ArgumentNullException(nameof(column));
        _columns.Add(column);
    }

    public void AddColumns(IEnumerable<IColumn> columns)
    {
        _columns.AddRange(columns);
    }

    public void Remove(ColumnId id)
    {
        _columns.Remove(id);
    }

    public void Replace(ColumnId id, IColumn column)
    {
        IColumn existing = this[id];

        if (existing == null)
        {
            // An unknown id means the column is appended at the end, so Replace also works as an
            // add.
            Add(column);
            return;
        }

        // Writing by index keeps the column in its old position, and the keyed collection re-keys
        // it if the new column has a different id.
        _columns[_columns.IndexOf(existing)] = column;
    }

    public void Clear()
    {
        _columns.Clear();
    }

    public IPipelineTableSchema Clone()
    {
        // Each column is cloned, so editing the copy leaves this schema's columns unchanged.
        return new PipelineTableSchema(_columns.Select(c => c.Clone()));
    }

    /// <summary>
    /// Keyed by IColumn.Id, so adding a second column with an id already present throws
    /// ArgumentException.
    /// </summary>
    private class ColumnsCollection : System.Collections.ObjectModel.KeyedCollection<ColumnId, IColumn>
    {
        protected override ColumnId GetKeyForItem(IColumn item)
        {
            return item.Id;
        }
    }

    public class ColumnNotFoundException : Exception
    {
        public ColumnNotFoundException(string columnId)
            : base(columnId)
        {
        }
    }
}
